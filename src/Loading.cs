/*
 * Changes scene in two steps. LoadScene keeps the target in a static field and loads the loading
 * scene, whose Loading component then asks for the target in Start.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	static string nextScene;

	public static void LoadScene(string scene,string loadingScene)
	{
		nextScene = scene;
		Application.LoadLevel(loadingScene);
	}

	void Start()
	{
		Application.LoadLevel(nextScene);
	}
}
