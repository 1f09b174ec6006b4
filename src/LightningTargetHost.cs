using UnityEngine;

/// <summary>
/// Only holds two scene references; it has no behaviour of its own.
/// </summary>
public class LightningTargetHost : MonoBehaviour {
	public GameObject Host;
	public GameObject Target;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
