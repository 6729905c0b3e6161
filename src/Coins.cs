/*
 * Shows the user's money on a label, checking every checkTime seconds of real time, which
 * Time.timeScale does not affect. When the value changes, the label animates toward it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coins : MonoBehaviour {
	public Text text;
	float nowTime;
	public float checkTime = 0.5F;

	int nowMoney;
	TextChangeAnimation textAnim;
	
	// Use this for initialization
	void Start () {
		nowTime = Time.realtimeSinceStartup;
	}

	void OnEnable()
	{
		// On enable the label jumps straight to the current value without animation.
		nowMoney = Main.Singleton().GetUserData().money;
		text.text = "" + nowMoney;
	}
	
	void FreashCoins()
	{
		int nowValue = Main.Singleton().GetUserData().money;

		if(nowValue == nowMoney)
		{
			return;
		}
		nowMoney = nowValue;
		// The animation component is added once and then reused.
		if(!textAnim)
		{
			textAnim = text.gameObject.AddComponent<TextChangeAnimation>();
		}
		textAnim.ChangeNum(nowMoney,null,false,0.5F);
	}
	
	public void OnShop()
	{
		GameWindowInterface.OpenWindow(GameWindow.Shop,false);
	}
	
	// Update is called once per frame
	void Update () {
		if(nowTime + checkTime < Time.realtimeSinceStartup)
		{
			nowTime = Time.realtimeSinceStartup;
			
			FreashCoins();
		}
	}
}
