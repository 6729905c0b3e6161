/*
 * Counts a Text's integer from its current value to a new number over a time, then calls the
 * optional callback. ChangeNum must run first, and the text must parse as an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextChangeAnimation : MonoBehaviour {
	Text text;
	float fromNum;
	float toNum;
	float changeTime;
	float nowTime;
	bool ignoreTimeScale;
	bool isChange;
	System.Action callback;

	public void ChangeNum(int number,System.Action callback,bool ignoreTimeScale,float time)
	{
		text = GetComponent<Text>();
		fromNum = int.Parse(text.text);
		toNum = number;
		changeTime = time;
		nowTime = 0;
		this.callback = callback;
		this.ignoreTimeScale = ignoreTimeScale;
		isChange = true;
	}

	void Update()
	{
		if(!isChange)
		{
			return;
		}
		nowTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// From 100 to 200 over 1 s, 0.25 s in shows 125; the cast drops fractions, and Lerp clamps
		// so the count never overshoots.
		text.text = "" + (int)Mathf.Lerp(fromNum,toNum,nowTime / changeTime);
		if(nowTime >= changeTime)
		{
			isChange = false;
			if(callback != null)
			{
				callback();
			}
		}
	}
}
