using UnityEngine;

/// <summary>
/// Each frame points this object's forward axis at HQ, which must be assigned.
/// </summary>
public class LookAtHQ : MonoBehaviour {
	
	public Transform HQ;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(HQ);
	}
}
