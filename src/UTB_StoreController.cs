using UnityEngine;

/// <summary>
/// Carries no fields or logic; both Unity callbacks are empty.
/// </summary>
public class UTB_StoreController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
