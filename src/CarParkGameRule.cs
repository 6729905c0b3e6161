/*
 * Runs one parking level. Start builds the scene view, the level prefab and the player vehicle,
 * then keeps control locked behind a three-second start light until StartGame releases it. Update
 * runs the level clock, counting down, or up in editor levels. It also shows gas on the UI and
 * drops cup tiers as time passes. Notification handlers react to goods, stars, damage, crashes and
 * mission completion. Wins and failures both end through delayed calls to ShowWinInfo or ShowFail,
 * and ShowWinInfo does nothing once isGameOver is set, so a fail screen that lands first blocks
 * the win screen.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using GameDataEditor;
using System.Collections.Generic;
using VascoGames.Rateme;

public class CarParkGameRule : MonoBehaviour {
	public Camera2d followCamera;
	public GameObject player;
	public RCCCarControllerV2 userCar;
	public string[] cameraList;
	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static CarParkGameRule single;
	public CarParkUICtrl uiCtrl;
	/// <summary>
	/// Remaining level time in seconds; Start overwrites it from the level data, or sets it to 1 in
	/// editor levels, where it counts up instead.
	/// </summary>
	public float time = 100;

	public float hp = 3;

	public int level = 1;
	/// <summary>
	/// Current cup tier, from 3 down to 0; Update lowers it as time falls below g3st, g2st and g1st
	/// in turn.
	/// </summary>
	public int nowcupindex = 3;

	public int nowCameraIndex;
	public bool loadExcelData;
	
	bool isGameOver;
	public bool isFail;
	
	public int missionCount;
	
	//存放最后一个点
	public GameObject finalPoint;
	
	public bool EditorLevel;

	public bool isPause;

	/// <summary>
	/// Stars collected during this run through EatStar; the win screen multiplies this by the
	/// level's exmoney.
	/// </summary>
	public int nowStar;
	
	/// <summary>
	/// nowGoods counts delivered goods and totalGood counts goods announced through GoodAdd; both
	/// feed the "n/total" label.
	/// </summary>
	int nowGoods;
	int totalGood;
	
	private GameDataEditor.GDELevelDataData levelData;

	/// <summary>
	/// Filled by ShowWinInfo and reused by SuccessGetAdditionRewoard to redraw the win panel;
	/// bonusReward holds the collected-star payout that the extra reward grants a second time.
	/// </summary>
	int bonus = 0;
	int newStars = 0;
	int bonusReward = 1000;
	
	public List<Vector3> carPositions = new List<Vector3>();
	public List<Vector3> oldPositions = new List<Vector3>();
	
	public int jicount = 0;
	public Transform shadowcar;

	public GameObject rateUsOverButton;
	
	/// <summary>
	/// Publishes this instance as single and requests an interstitial ad from the ad SDK while the
	/// level loads.
	/// </summary>
	void Awake()
	{
		single = this;
		ZallalinSDK.Instance().change_priority(1);
		ZallalinSDK.Instance().ShowInterstisialAdmob("");
	}
	
	
	// Use this for initialization
	void Start () {
		// Registers for named notifications; each one is handled by the method of the same name
		// below.
		NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
		NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "GameFail");
		NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
		NotificationCenter.DefaultCenter.AddObserver(this, "GoodChange");
		NotificationCenter.DefaultCenter.AddObserver(this, "GoodAdd");
		NotificationCenter.DefaultCenter.AddObserver(this, "NiceLand");
		NotificationCenter.DefaultCenter.AddObserver(this, "CarGetHurt");
		NotificationCenter.DefaultCenter.AddObserver(this, "EatStar");
		
		GDESceneDataData sceneD;
		// The current scene's data picks the view prefab, which is parented to the camera and
		// keeps its local placement.
		Main.Singleton().GetGameData().TryGetCustom(Main.Singleton().GetUserData().nowScene,out sceneD);
		GameObject viewobj = Instantiate( Resources.Load("View/" + sceneD.viewId)) as GameObject;
		viewobj.transform.SetParent(followCamera.transform,false);

		Invoke("PlayMusic",0.1f);

		levelData = Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel);
		// The first target time shown is the three-cup threshold, which matches nowcupindex
		// starting at 3.
		uiCtrl.FreashNeedTime(levelData.g3st);

		if(EditorLevel==false)
		{
			// The level prefab is created before the mission points are counted, so its tagged
			// points are included in missionCount.
			Instantiate(Resources.Load("Level/Level" + Main.Singleton().GetUserData().nowlevel));
			time = levelData.Time;
		}else
		{
			time = 1;
		}

		GameObject startPoint = GameObject.Find("CarStartPoint");
		// A player already placed in the scene is kept; otherwise the current vehicle prefab is
		// spawned and the camera follows it.
		if(player == null)
		{
			player = Instantiate(Resources.Load("Bus/" + Main.Singleton().GetUserData().nowcar)) as GameObject;
			followCamera.target = player.transform;
			userCar = player.GetComponent<RCCCarControllerV2>();
		}
		Destroy(startPoint);



		missionCount = GameObject.FindGameObjectsWithTag("MissionPoint").Length;

		// Start sequence: the game is paused and the car cannot be driven, the light shows at 0 s,
		// the ready sound plays at 1 s and StartGame runs at 3 s.
		isPause = true;
		player.GetComponent<RCCCarControllerV2>().canControl = false;

		UITween.ShowTween("StartLight");
		Invoke("PlayLightSound",1F);
		Invoke("StartGame",3f);
	}

	void PlayLightSound()
	{
		MasterAudio.PlaySound("Ready",1F,1F);	
	}

	void StartGame()
	{
		player.GetComponent<RCCCarControllerV2>().canControl = true;
		UITween.HideTween("StartLight");
		isPause = false;
	}
	
	void ShowTip1()
	{
	}
	
	void ShowTip2()
	{
	}
	
	void PlayMusic()
	{
		MasterAudio.StartPlaylist("InGame");
	}
	
	
	// Update is called once per frame
	void Update () {
		if(isGameOver)
		{
			return;
		}
		
		if(isPause == false)
		{
			if(EditorLevel==false)
			{
				if(time > 0)
				{
					time -= Time.deltaTime;
				}
			}else
			{
				time += Time.deltaTime;
			}
		}
		// isFail makes this fire only once; because other failures also set it, they suppress the
		// timeout screen.
		if(time <= 0 && isFail == false)
		{
			isFail = true;
			DOVirtual.DelayedCall(1F,ShowFail);
		}
		
		uiCtrl.SetGas(player.GetComponent<NodeCanvas.Framework.Blackboard>().GetValue<float>("Gas")/player.GetComponent<NodeCanvas.Framework.Blackboard>().GetValue<float>("MaxGas"));
		
		// These are three separate ifs, so a single frame can drop several tiers. For example,
		// with g3st 60, g2st 40, g1st 20 and time 59.9, the tier becomes 2 and the needed time
		// shows 00:40.
		if(nowcupindex == 3)
		{
			if(time < levelData.g3st)
			{
				nowcupindex = 2;
				UITween.HideTween("Cup1");
				uiCtrl.FreashNeedTime(levelData.g2st);
			}
		}
		
		if(nowcupindex == 2)
		{
			if(time < levelData.g2st)
			{
				nowcupindex = 1;
				UITween.HideTween("Cup2");
				uiCtrl.FreashNeedTime(levelData.g1st);
			}
		}
		
		if(nowcupindex == 1)
		{
			if(time < levelData.g1st)
			{
				nowcupindex = 0;
				UITween.HideTween("Cup3");
				uiCtrl.FreashNeedTime(0);
			}
		}
		
	}

	void ShowAD()
	{
		if(Main.Singleton().GetUserData().nowlevel == 1)
		{
			ZallalinSDK.Instance().change_priority(3);
		}
		else
		{
			ZallalinSDK.Instance().change_priority(1);
		}
		ZallalinSDK.Instance().ShowInterstisialAdmob("");
	}
	
	/// <summary>
	/// Ends the level as a loss: shows an ad, then sets isGameOver so Update and ShowWinInfo stop.
	/// It also stops the music and freezes TimeManager before opening the fail panel.
	/// </summary>
	void ShowFail()
	{
		ShowAD();
		isGameOver = true;
		MasterAudio.StopAllPlaylists();
		MasterAudio.PlaySound("Fail");
		TimeManager.scale = 0;
		uiCtrl.OpenFail();
	}
	
	
	void NiceLand(NotificationCenter.Notification note)
	{
	}
	
	void CarGetHurt(NotificationCenter.Notification note)
	{
		uiCtrl.SetHp(player.GetComponent<NodeCanvas.Framework.Blackboard>().GetValue<float>("Hp")/player.GetComponent<NodeCanvas.Framework.Blackboard>().GetValue<float>("MaxHp"));
	}
	
	void EatStar(NotificationCenter.Notification note)
	{
		nowStar ++;
		uiCtrl.FreashGoodData(" " +nowStar );
	}
	
	void ParkComplete(NotificationCenter.Notification note)
	{
		userCar.canControl = false;
	}
	
	/// <summary>
	/// Crash handler that removes control and slows time. The crash message is scheduled only if no
	/// failure was already under way, and isFail is set afterwards so later timeouts are ignored.
	/// </summary>
	void OutSide(NotificationCenter.Notification note)
	{
		userCar.canControl = false;
		
		
		if(isFail==false)
		{
			Invoke("ShowOutSideOver",1.5f);
		}
		
		TimeManager.scale = 0.5f;
		userCar.GetComponent<Rigidbody>().centerOfMass = new Vector3(0,5,0);
			isFail = true;
	}
	
	
	void GoodAdd(NotificationCenter.Notification note)
	{
		totalGood ++;
		uiCtrl.FreashGoodData(nowGoods + "/" + totalGood);
	}
	
	void GoodChange(NotificationCenter.Notification note)
	{
		nowGoods ++;
		
		uiCtrl.FreashGoodData(nowGoods + "/" + totalGood);
	}

	void ShowGoodLoseOver()
	{
		if(nowGoods == 0)
		{
			isFail = true;
			uiCtrl.ShowInfo("All the goods lost!");
			DOVirtual.DelayedCall(2F,ShowFail);
			MasterAudio.PlaySound("TimeOut");
		}
	}

	void ShowOutSideOver()
	{
		TimeManager.scale = 0.5f;
		uiCtrl.ShowInfo("Your vehicle crashed!");
		DOVirtual.DelayedCall(2F,ShowFail);
		MasterAudio.PlaySound("TimeOut");
	}

	/// <summary>
	/// Ends a passenger boarding: gives control back and counts one more delivered good.
	/// </summary>
	void BusPeopleGoInOver(NotificationCenter.Notification note)
	{
		userCar.canControl = true;
		nowGoods ++;
		uiCtrl.FreashGoodData(nowGoods + "/" + totalGood);
		
		if(Main.Singleton().GetUserData().nowlevel == 1)
		{
			Invoke("ShowTip2",1F);
		}
	}
	
	/// <summary>
	/// Stops the clock, clears isFail and cancels the delayed ShowFail tagged by GameFail, so a
	/// failure pending from that path does not override the win. The win panel follows after 2 s,
	/// plus 1 s more in ShowWinUI.
	/// </summary>
	void MissionComplete(NotificationCenter.Notification note)
	{
		isFail = false;
		isPause = true;

		DOTween.Kill("GameFail");
		TimeManager.scale = 0.5f;
		MasterAudio.StopAllPlaylists();
		MasterAudio.PlaySound("LevelComplete");

		// Hands the recorded car positions to the level data through its setter.
		levelData.positions = carPositions;
		levelData.Set_positions();

		DOVirtual.DelayedCall(2F,ShowWinUI);
	}
	
	void GameFail(NotificationCenter.Notification note)
	{
		isFail = true;
		DOVirtual.DelayedCall(2F,ShowFail).SetId("GameFail");
	}
	
	void ShowWinUI()
	{
		ShowAD();
		DOVirtual.DelayedCall(1,ShowWinInfo);
	}
	
	void ShowWinInfo()
	{
		if(isGameOver)
		{
			return;
		}
		level = Main.Singleton().GetUserData().nowlevel;
		TimeManager.scale = 0;
		isGameOver = true;
		uiCtrl.OpenWin();
		UITween.SetTweenHide("winOver");
		UITween.SetTweenHide("winOverButtons");
		UITween.SetTweenHide("Star1");
		UITween.SetTweenHide("Star2");
		UITween.SetTweenHide("Star3");
		
		
		// Awards one star for each threshold the remaining time exceeds, and each star adds 0.3 s
		// before the result panel appears. For example, time 50 with g3st 60, g2st 40 and g1st 20
		// gives 2 stars and a delay of 1.6 s.
		int star = 0;
		
		float delayTime = 1;
		
		
		Debug.Log(Main.Singleton().GetNowLevelData(level).g3st);
		Debug.Log(level);
		
		if(time > Main.Singleton().GetNowLevelData(level).g3st)
		{
			delayTime += 0.3F;
			star ++;
		}
		
		if(time > Main.Singleton().GetNowLevelData(level).g2st)
		{
			delayTime += 0.3F;
			star ++;
		}
		
		if(time > Main.Singleton().GetNowLevelData(level).g1st)
		{
			delayTime += 0.3F;
			star ++;
		}
		
		for(int i=0;i<star;i ++)
		{
			UITween.ShowTween("Star" + (i+1) );
			MasterAudio.PlaySound("level_star" + (i+1),1F,1F,1F + 0.5f * i);
		}
		// Only an improvement over the saved best pays out. For example, a saved best of 1 star, a
		// new result of 3 and money 100 give newStars 2 and bonus 200, and the saved best is
		// raised to 3.
		if(star > Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel).nowStars)
		{
			newStars = star - Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel).nowStars;
			bonus = (star - Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel).nowStars) * Main.Singleton().GetNowLevelData(level).money;
			
			Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel).nowStars = star;
		}
		
		// Unlocks the next level when one exists.
		if(Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel + 1)!=null)
		{
			Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel + 1).isunlcok = true;
		}
		
		uiCtrl.SetWinInfo(bonus,nowStar * levelData.exmoney,"x" + newStars,"x" + Main.Singleton().GetNowLevelData(level).money,"x" + nowStar,"x" + levelData.exmoney);
		// The money credited is the new-star bonus plus collected stars times exmoney.
		Main.Singleton().GetUserData().money += bonus + nowStar * levelData.exmoney;


		DOVirtual.DelayedCall(delayTime,() => {
			UITween.ShowTween("winOver");
		});

		// Keeps the collected-star payout so the extra reward can grant the same amount again.
		bonusReward = nowStar * levelData.exmoney;

		// The win buttons appear only through the rate-me handler's callback, half a second after
		// the result panel.
		DOVirtual.DelayedCall(delayTime + 0.5f, () => {
			RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), WinShowUIButton);
		});
	}

	void WinShowUIButton()
	{
		Debug.Log("显示成功按钮");
		UITween.ShowTween("winOverButtons");
	}
	
	void HitSomeThing(NotificationCenter.Notification note)
	{
	}

	/// <summary>
	/// Grants bonusReward once more and hides the button that triggered it. It then redraws the win
	/// panel with the star payout and the per-star rate shown doubled.
	/// </summary>
	public void SuccessGetAdditionRewoard(GameObject rewardButton){
		if (rewardButton != null) {
			rewardButton.SetActive(false);
		}
		GetVideoRew(bonusReward);
		
		uiCtrl.SetWinInfo(bonus,nowStar * levelData.exmoney * 2,"x" + newStars,"x" + Main.Singleton().GetNowLevelData(level).money,"x" + nowStar,"x" + levelData.exmoney * 2);

		MasterAudio.PlaySound("Buy");
	}

	/// <summary>
	/// Adds count to the saved user money and plays the purchase sound.
	/// </summary>
	public void GetVideoRew(int count){
		Main.Singleton().GetUserData().money +=  count;
		
		MasterAudio.PlaySound("Buy");
	}
	
	/// <summary>
	/// Cycles nowCameraIndex through cameraList and wraps to 0 at the end; does nothing while the
	/// car cannot be controlled.
	/// </summary>
	public void CameraNextChange()
	{
		if(userCar.canControl == false)
		{
			return;
		}
		
		nowCameraIndex ++;
		if(nowCameraIndex == cameraList.Length)
		{
			nowCameraIndex = 0;
		}
	}
	
	/// <summary>
	/// Pausing changes only TimeManager.scale and the panel; isPause is left as it is.
	/// </summary>
	public void ShowPause()
	{
		TimeManager.scale = 0;
		uiCtrl.OpenPause();
	}
	
	public void HidePause()
	{
		TimeManager.scale = 1;
		uiCtrl.ClosePause();
	}
	
	public void OnMenu()
	{
		TimeManager.scale = 1;
		Loading.LoadScene("Cover","Loading");
	}
	
	public void OnLevelSelect()
	{
		TimeManager.scale = 1;

		Loading.LoadScene("Garage", "Loading");
	}
	
	public void OnReset()
	{
		TimeManager.scale = 1;
		Loading.LoadScene(Application.loadedLevelName, "Loading");
	}

	/// <summary>
	/// Falls back to the cover scene when there is no next level; otherwise it advances nowlevel
	/// and opens the garage.
	/// </summary>
	public void OnNextLevel()
	{
		TimeManager.scale = 1;
		if(Main.Singleton().GetNowLevelData(Main.Singleton().GetUserData().nowlevel + 1)==null)
		{
			Loading.LoadScene("Cover", "Loading");
			return;
		}
		Main.Singleton().GetUserData().nowlevel ++;
		Loading.LoadScene("Garage", "Loading");
	}
	
	
	// Update is called once per frame
	void FixedUpdate () {
	}
}
