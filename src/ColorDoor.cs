/*
 * Cycles this renderer's own material instance through half-brightness red, green and yellow, 0.3
 * s each, looping forever with linear easing.
 */
using UnityEngine;
using DG.Tweening;
public class ColorDoor : MonoBehaviour {
	Material mat;
	void Start () {
		mat = GetComponent<Renderer>().material;
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(mat .DOColor( Color.red * 0.5f,0.3F)).Append(mat .DOColor( Color.green * 0.5f,0.3F)).Append(mat .DOColor( Color.yellow * 0.5f,0.3F)).SetLoops(-1).SetEase(Ease.Linear);
	}
}
