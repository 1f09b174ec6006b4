using System;
using UnityEngine;

// Slides its object to one of the local positions set in the inspector.
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	public Vector3[] position;
	public float time = 0.5f;
	public LeanTweenType ease = LeanTweenType.easeOutSine;

	public void MoveToPostion(int idx)
	{
		MoveToPostion(idx, false, 0f, null);
	}

	public void MoveToPostion(int idx, bool disableOnComplete, float delay)
	{
		MoveToPostion(idx, disableOnComplete, delay, null);
	}

	// After the delay the object tweens to position[idx]; once there it is hidden when asked, then onDone runs.
	public void MoveToPostion(int idx, bool disableOnComplete, float delay, Action onDone)
	{
		LeanTween.cancel(gameObject);
		LeanTween.moveLocal(gameObject, position[idx], time).setEase(ease).setDelay(delay).setOnComplete(() =>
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
