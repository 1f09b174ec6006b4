using System;
using UnityEngine;
using UnityEngine.UI;

// Error screen of the garage menu: a message and a Retry button that runs the failed step again.
public class ErrorScreenHandler : MonoBehaviour
{
	public Text message;
	private Action onRetry;

	public void ShowErrorScreen(string msg, Action onRetry)
	{
		message.text = msg;
		this.onRetry = onRetry;
		gameObject.SetActive(true);
	}

	public void OnRetryPressed()
	{
		gameObject.SetActive(false);
		onRetry();
	}
}
