/*
 * Quit-confirmation dialog: Yes quits the application, No removes the dialog, and ShowMoreGame
 * opens the more-games screen before removing the dialog.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	public void Yes()
	{
		Application.Quit();
		Debug.Log ("Application.Quit ();");
	}
	
	public void No()
	{
		Destroy(gameObject);
	}

	public void ShowMoreGame(){
		VascoGames.Common.Singleton<MoreGamesManager>.GetInstance().Show();
		Destroy(gameObject);
	}
}
