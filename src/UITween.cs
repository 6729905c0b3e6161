/*
 * Shows or hides panels by GameObject name. Every UITween with that name is switched, inactive
 * ones included, and both hide methods do the same.
 */
using UnityEngine;

public class UITween : MonoBehaviour {
	public static void ShowTween(string name)
	{
		SetShow(name,true);
	}

	public static void HideTween(string name)
	{
		SetShow(name,false);
	}

	public static void SetTweenHide(string name)
	{
		SetShow(name,false);
	}

	static void SetShow(string name,bool show)
	{
		foreach(UITween tween in Resources.FindObjectsOfTypeAll<UITween>())
		{
			if(tween.gameObject.name == name)
			{
				tween.gameObject.SetActive(show);
			}
		}
	}
}
