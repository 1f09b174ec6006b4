using UnityEngine;

// Base of the daily-mission and matchmaking dialogs: they slide in on open and the subclasses slide them out.
public class TS_Dialog : MonoBehaviour
{
	public void OpenDialog()
	{
		gameObject.SetActive(true);
		UTB_Constants.isDailogueOpen = true;
		AnimateTweenUsingPositionArray slide = GetComponent<AnimateTweenUsingPositionArray>();
		if (slide != null)
		{
			slide.MoveToPostion(0, false, 0f);
		}
	}

	// A dialog without a slide is hidden at once; the others slide out in their own CloseDialog.
	public void CloseDialog()
	{
		UTB_Constants.isDailogueOpen = false;
		if (GetComponent<AnimateTweenUsingPositionArray>() == null)
		{
			gameObject.SetActive(false);
		}
	}

	public void PlayClickSound()
	{
		Tank3DSoundManager sound = FindObjectOfType<Tank3DSoundManager>();
		if (sound != null)
		{
			sound.PlayClickSound();
		}
	}
}
