/*
 * Pulses the Image on this object between green and white forever. Start caches the Image and
 * starts the coroutine, and each half of the pulse takes 0.75 seconds, with one colour step per
 * frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UTB_ButtonGlow : MonoBehaviour 
{
	private Image _ButtonImage;
	// Use this for initialization
	void Start () 
	{
		_ButtonImage = GetComponent<Image> ();
		StartCoroutine ("GlowRoutine");
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
	IEnumerator GlowRoutine()
	{
		float glowTime = 0.75f;

		while (true) 
		{
			float timer = glowTime;

			while (timer > 0f) 
			{
				// timer/glowTime falls from 1 to 0, so this half goes from green to white; at
				// timer 0.375 the colour is halfway.
				_ButtonImage.color = Color.Lerp (Color.white, Color.green, timer / glowTime);
				timer -= Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}

			timer = glowTime;
			while (timer > 0f) 
			{
				_ButtonImage.color = Color.Lerp (Color.green, Color.white, timer / glowTime);
				timer -= Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
		}
	}
}
