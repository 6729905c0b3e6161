/*
 * Loads the named scene when a DOTween delayed call of the given seconds fires.
 */
using UnityEngine;
using DG.Tweening;

public class ChangeScene {
	public static void StartChange(string scene,float time)
	{
		DOVirtual.DelayedCall(time,() => {
			Application.LoadLevel(scene);
		});
	}
}
