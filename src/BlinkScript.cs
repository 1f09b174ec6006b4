/*
 * Blinks a marker: Start drops it to the shared WarningDiscHeight, and OnEnable starts a loop that
 * toggles its Renderer every BlinkTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BlinkScript : MonoBehaviour {
    public float BlinkTime;
    public static float WarningDiscHeight=-0.1f;
	// Use this for initialization
	void Start ()
    {
        transform.position = new Vector3(transform.position.x, WarningDiscHeight, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable()
    {
        StartCoroutine("StartBlinking");
    }
    void OnDisable()
    {
    }

    IEnumerator StartBlinking()
    {
        while(true)
        {
            yield return new WaitForSeconds(BlinkTime);
            // Flips the current state, so a disc that is visible at enable goes off after the
            // first BlinkTime.
            GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
        }
    }

}
