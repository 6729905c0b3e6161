/*
 * Opens a window by cloning the resource at Window/ plus the enum name, such as Window/Shop.
 */
using UnityEngine;

public enum GameWindow { Shop }

public class GameWindowInterface {
	public static void OpenWindow(GameWindow window,bool closeOthers)
	{
		Object.Instantiate(Resources.Load("Window/" + window));
	}
}
