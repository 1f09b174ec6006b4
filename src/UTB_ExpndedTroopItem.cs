using UnityEngine;

public class UTB_ExpndedTroopItem : MonoBehaviour {

	/// <summary>
	/// Assigned in the Inspector; this class only holds the reference.
	/// </summary>
	public GameObject child;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
