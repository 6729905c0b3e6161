/*
 * Drives the in-level HUD and result panels for CarParkGameRule. Update redraws the clock from
 * gameRule.time every frame, while the rule calls in to set gas, hp, goods, needed time, info text
 * and the win or fail panels. FreashCtrl shows only the control scheme saved under CtrlType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;



public class CarParkUICtrl : MonoBehaviour {
	public CarParkGameRule gameRule;
	
	public Text gameTimeText;
	public Text goodText;
	public Text needTimeText;
	public Text infoText;
	public Image hpBar;
	public Image gasBar;

	public GameObject pause;

	public GameObject win;
	public GameObject fail;

	public Text starBonue;
	public Text timeBonus;
	public Text totalBonus;
	
	public Text starInfo;
	public Text starInfo2;
	
	public Text timeInfo;
	public Text timeInfo2;

	public GameObject blackmask;
	public bool isShowFail;
	public GameObject [] ctrls;
	public Text gameOverResons;

	public int nowGameGetMoney;
	
	// Use this for initialization
	void Start () {
		// Forces a 1280x768 full-screen resolution; the black mask is removed after half a second.
		Screen.SetResolution(1280,768,true);

		FreashCtrl();

		Destroy(blackmask,0.5F);
	}

	public void OpenPause()
	{
		pause.SetActive(true);
		UITween.ShowTween("Pause");
	}

	public void ClosePause()
	{
		FreashCtrl();
		UITween.HideTween("Pause");
		DOVirtual.DelayedCall(1F,()=> {
			pause.SetActive(false);
		});
	}
	
	public void OpenFail()
	{
		// isShowFail keeps the fail panel from opening twice. The reason is chosen in order: an
		// inactive player means crashed, no time left means out of time, and anything else means
		// out of fuel.
		if(isShowFail) return;
		fail.SetActive(true);
		
		if(!gameRule.player.activeSelf) {
			gameOverResons.text = "CRASHED";
		} else {
			if(gameRule.time <= 0) {
				gameOverResons.text = "OUT OF TIME";
			} else {
				gameOverResons.text = "OUT OF FUEL";
			}
		}
		
		UITween.ShowTween("Fail");
		isShowFail = true;
	}
	
	public void OpenWin()
	{
		win.SetActive(true);
		UITween.ShowTween("win");
		
	}
	
	public void SetWinInfo(int starB,int timeB,string starsinfoB,string starsinfoB2,string timeinfoB,string timeinfoB2)
	{
		starBonue.text = "" + starB;
		timeBonus.text = "" + timeB;
		
		// The total shown is starB + timeB, and timeB is also kept in nowGameGetMoney.
		totalBonus.text = "" + (starB + timeB);
		
		starInfo.text = starsinfoB;
		starInfo2.text = starsinfoB2;
		
		timeInfo.text = timeinfoB;
		timeInfo2.text = timeinfoB2;

		nowGameGetMoney = timeB;
	}
	
	public void FreashCtrl()
	{
		for(int i=0;i<ctrls.Length;i++)
		{
			ctrls[i].SetActive(false);
		}
		// Uses the saved control index, which defaults to 0 and must be a valid index into ctrls.
		ctrls[PlayerPrefs.GetInt("CtrlType",0)].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		FreashTime();
	}
	
	public void ShowInfo(string info)
	{
		infoText.text = info;
		UITween.ShowTween("ShowInfo");
	}
	
	public void FreashGoodData(string info)
	{
		goodText.text = info;
	}
	
	public void SetHp(float value)
	{
		UITween.ShowTween("HpEffect");
		hpBar.fillAmount = value;
	}
	
	public void SetGas(float value)
	{
		gasBar.fillAmount = value;
	}
	
	void FreashTime()
	{
		// Truncates to mm:ss; for example, 125.7 s gives 02:05, and a slightly negative time gives
		// 00:00 because the casts truncate toward zero.
		int minutes = (int)(gameRule.time / 60);
		int seconds = (int)(gameRule.time - minutes * 60);
		
		
		gameTimeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}
	
	public void FreashNeedTime(float value)
	{
		int minutes = (int)(value / 60);
		int seconds = (int)(value - minutes * 60);
		needTimeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}
}
