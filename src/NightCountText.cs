/*
 * Draws a night label from NumberText in every LateUpdate, in edit mode as well, and drives an
 * Animator through the Play and Stop triggers and the Playing bool. AnimationEndPlay clears
 * Playing and raises AnimationEndEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class NightCountText : MonoBehaviour
{
	public Text countDownText;
	public Animator anim;
	public Action AnimationEndEvent;

	public float NumberText = -1;
	public float FontSize;
	string[] texts = new string[]{ "Night 1", "Night 2", "Night 3", "Night 4", "Last Night" };

	public void PlayAnimation ()
	{
		anim.SetTrigger ("Play");
		anim.SetBool ("Playing", true);
	}

	public void StopPlayAnimation ()
	{
		if (anim.GetBool ("Playing"))
		{
			anim.SetTrigger ("Stop");
			anim.SetBool ("Playing", false);
		}
	}

	public void LateUpdate ()
	{
		// -1 clears the text.
		if (NumberText == -1)
		{
			countDownText.text = string.Empty;
			return;
		}
		countDownText.fontSize = (int)FontSize;
		// NumberText is truncated to an index from 0 to 4, where 4 shows "Last Night"; any index
		// outside that range throws.
		countDownText.text = texts[(int)NumberText];
	}

	protected void AnimationEndPlay ()
	{
		anim.SetBool ("Playing", false);
		if (AnimationEndEvent != null)
			AnimationEndEvent ();
	}
}
