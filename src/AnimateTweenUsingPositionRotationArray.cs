/*
 * Tweens the object's local position and local Euler rotation together to the same index of two
 * parallel arrays. Only the move tween has the completion step.
 */
using System;
using UnityEngine;

// Camera mover: tweens its local position and rotation (Euler) to one of the inspector's entries.
public class AnimateTweenUsingPositionRotationArray : MonoBehaviour
{
	public Vector3[] positionTarget;
	public Vector3[] rotationTarget;
	public float time = 1f;
	public LeanTweenType ease = LeanTweenType.easeInOutSine;

	public void MoveToPostion(int idx)
	{
		MoveToPostion(idx, false, 0f, null);
	}

	public void MoveToPostion(int idx, bool disableOnComplete, float delay, Action onDone)
	{
		// Cancelling first stops an earlier move and rotation, so a new call replaces them.
		LeanTween.cancel(gameObject);
		// This uses the same time, ease and delay as the move, so both finish together.
		LeanTween.rotateLocal(gameObject, rotationTarget[idx], time).setEase(ease).setDelay(delay);
		LeanTween.moveLocal(gameObject, positionTarget[idx], time).setEase(ease).setDelay(delay).setOnComplete(() =>
		{
			if (disableOnComplete)
			{
				gameObject.SetActive(false);
			}
			if (onDone != null)
			{
				onDone();
			}
		});
	}
}
