/*
 * Title-screen controller that syncs the sound and music toggles with the persisted volumes, opens
 * and closes the settings panel, and sends the player to the help or garage scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class Cover : MonoBehaviour {
	public Toggle music;
	public Toggle sound;
	
	bool isSettingOpen;
	// Use this for initialization
	void Start () {
		Main.Singleton();
		UITween.ShowTween("Cover");

		// A saved volume of exactly 0 turns its toggle off; any other value leaves the toggle as
		// set in the scene.
		if(PersistentAudioSettings.MixerVolume == 0)
		{
			sound.isOn = false;
		}

		if(PersistentAudioSettings.MusicVolume == 0)
		{
			music.isOn = false;
		}
	}

	/// <summary>
	/// Stores full volume when the toggle is on and zero when it is off.
	/// </summary>
	public void OnSound(bool ison)
	{
		if(ison)
		{
			PersistentAudioSettings.MixerVolume = 1;
		}else
		{
			PersistentAudioSettings.MixerVolume = 0;
		}
	}

	public void OnMusic(bool ison)
	{
		if(ison)
		{
			PersistentAudioSettings.MusicVolume = 1;
		}else
		{
			PersistentAudioSettings.MusicVolume = 0;
		}
	}
	
	public void OnSetting()
	{
		// isSettingOpen tracks the panel so the same button opens and closes it; OnCloseSetting
		// clears the flag.
		if(!isSettingOpen)
		{
			isSettingOpen = true;
			UITween.ShowTween("Setting");
		}else
		{
			isSettingOpen = false;
			UITween.HideTween("Setting");
		}
	}
	
	public void OnCloseSetting()
	{
		isSettingOpen = false;
		UITween.HideTween("Setting");
	}
	
	public void OnHelp()
	{
		ChangeScene.StartChange("Help",2F);
	}

	public void OnPlayer()
	{
		Loading.LoadScene("Garage","Loading");
	}
}
