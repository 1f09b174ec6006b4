using UnityEngine;

public class UTB_DestroyAfter : MonoBehaviour {
	public float destroyDelay=5f;
	// Use this for initialization
	void Start () {
		// Destroys the object destroyDelay seconds (5 by default) after it starts.
		Destroy (gameObject,destroyDelay);
	}
}
