/*
 * Counts RemainingTime down once per second into the text mesh on obj, and calls the HUD's game
 * over when it runs out.
 */
using UnityEngine;
using System.Collections;

public class TS_TimerController : MonoBehaviour {
	public float RemainingTime;
	tk2dTextMesh text;
	public GameObject obj;

	// Use this for initialization
	void Start () {

		text=obj.gameObject.GetComponent<tk2dTextMesh>();
		StartCoroutine(StartTimerUI());
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void FailMission(){
		GameObject.FindObjectOfType<HudScript>().gameOver();
	}


	public IEnumerator StartTimerUI(){
		while (RemainingTime>0) {
			// Subtracts before drawing, so a start of 60 shows 59 at once; a start of zero or less
			// skips the loop and fails immediately.
			RemainingTime-=1;
			text.text=UTB_CommonMethods.GetTimeFromSecends(RemainingTime);
			yield return new WaitForSeconds(1);
		}
		
		if (RemainingTime<=0) {
			FailMission();
		}
	}
}
