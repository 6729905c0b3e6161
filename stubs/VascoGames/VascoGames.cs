// Stand-in for Vasco Games' rate-me prompt and cross-promotion: prints what they would show.
using UnityEngine;

namespace VascoGames.Rateme {
public class RatemeLevelHandler {
	static RatemeLevelHandler instance = new();
	public static RatemeLevelHandler GetInstance() => instance;
	public void CompleteLevel(string level, System.Action dismissed) { Debug.Log("rate me: level " + level); dismissed(); }
}
}

namespace VascoGames.Common {
public class Singleton<T> where T : new() {
	static T instance;
	public static T GetInstance() => instance ??= new T();
}
}

public class MoreGamesManager {
	public void Show() => Debug.Log("more games");
}
