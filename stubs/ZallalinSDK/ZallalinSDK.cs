// Stand-in for the publisher's ad SDK (ZallalinSDK): prints the ad it would show.
public class ZallalinSDK {
	static ZallalinSDK instance = new();
	int priority;
	public static ZallalinSDK Instance() => instance;
	public void change_priority(int value) => priority = value;
	public void ShowInterstisialAdmob(string place) => UnityEngine.Debug.Log("ad: interstitial, priority " + priority);
}
