/*
 * Lets the player choose a control scheme 0, 1 or 2 and saves it under the CtrlType key, which
 * CarParkUICtrl.FreashCtrl reads. The choice is marked by showing only the matching yess object.
 */
using UnityEngine;

public class CtrlChoose : MonoBehaviour {
	public GameObject[] yess;
	/// <summary>
	/// 0 z
	/// 1 sw
	/// 2 key
	/// </summary>
	public int nowChoose;
	
	
	// Use this for initialization
	void Start () {
		nowChoose = PlayerPrefs.GetInt("CtrlType",0);
		Freash();
	}
	
	void Freash()
	{
		for(int i=0;i<yess.Length;i++)
		{
			yess[i].SetActive(false);
		}
		
		// nowChoose must be a valid index into yess.
		yess[nowChoose].SetActive(true);
	}
	
	public void Choose1()
	{
		nowChoose = 0;
		PlayerPrefs.SetInt("CtrlType",nowChoose);
		Freash();
	}
	
	public void Choose2()
	{
		nowChoose = 1;
		PlayerPrefs.SetInt("CtrlType",nowChoose);
		Freash();
	}
	
	public void Choose3()
	{
		nowChoose = 2;
		PlayerPrefs.SetInt("CtrlType",nowChoose);
		Freash();
	}
}
