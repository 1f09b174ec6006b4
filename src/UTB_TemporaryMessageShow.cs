using UnityEngine;
using UnityEngine.UI;

// Toast: shows a message for a few seconds, then hides itself.
public class UTB_TemporaryMessageShow : MonoBehaviour
{
	public Text message;
	public float showTime = 2f;

	public void ShowMessage(string msg)
	{
		message.text = msg;
		gameObject.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", showTime);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
