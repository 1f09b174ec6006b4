/*
 * Loops a pointer tween while the object is active: it shrinks to 0.7 scale, rises 90 units,
 * restores its scale, then snaps back down.
 */
using UnityEngine;
using System.Collections;

public class UTB_HandDepLoyMent : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine( MoveJoystick() );
	}

	IEnumerator MoveJoystick()
	{
		while (gameObject.activeSelf)
		{
			LeanTween.scale(gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() => {
				LeanTween.moveLocalY(gameObject, transform.localPosition.y + 90f, 1.5f).setOnComplete(() =>{
					LeanTween.scale(gameObject, Vector2.one, 0.5f);
				});
			});
			// The chain ends at 0.5 + 1.5 + 0.5 = 2.5 seconds, so the object is moved back 90
			// units only after the rise has finished.
			yield return new WaitForSeconds(2.5f);
			transform.localPosition = new Vector3(transform.localPosition.x,
			                                      transform.localPosition.y - 90f, transform.localPosition.z);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
