// Stand-in for Dark Tonic's Master Audio: sounds and playlists are printed (audio is a device); volumes kept in PlayerPrefs.
using UnityEngine;

namespace DarkTonic.MasterAudio {
public static class MasterAudio {
	public static void PlaySound(string name, float volume = 1, float pitch = 1, float delay = 0) => Debug.Log("sound " + name);
	public static void StartPlaylist(string name) => Debug.Log("playlist " + name);
	public static void StopAllPlaylists() => Debug.Log("playlists stopped");
}
public static class PersistentAudioSettings {
	public static float MixerVolume { get => PlayerPrefs.GetFloat("MixerVolume", 1); set => PlayerPrefs.SetFloat("MixerVolume", value); }
	public static float MusicVolume { get => PlayerPrefs.GetFloat("MusicVolume", 1); set => PlayerPrefs.SetFloat("MusicVolume", value); }
}
}
