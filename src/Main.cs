/*
 * Lazily creates one shared object holding the GDEData read from gde_data. It hands out the User
 * item, and level items by number, so level 2 reads key Level2. A missing key gives null.
 */
using GameDataEditor;

public class Main {
	static Main single;
	GDEData gameData;

	public static Main Singleton()
	{
		if(single == null)
		{
			single = new Main();
			single.gameData = new GDEData("gde_data");
		}
		return single;
	}

	public GDEData GetGameData()
	{
		return gameData;
	}

	public GDEUserDataData GetUserData()
	{
		GDEUserDataData user;
		gameData.TryGetCustom("User",out user);
		return user;
	}

	public GDELevelDataData GetNowLevelData(int level)
	{
		GDELevelDataData data;
		gameData.TryGetCustom("Level" + level,out data);
		return data;
	}
}
