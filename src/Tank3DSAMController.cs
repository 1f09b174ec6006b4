using UnityEngine;

public class Tank3DSAMController : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Disabling a cannon does not stop a shot that is already running. Entering the trigger again
    /// re-enables the first child cannon and starts a new cycle.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("PlayerTank"))
        {
            Tank3DSAMCannon SAM = GetComponentInChildren<Tank3DSAMCannon>();
            SAM.enabled = false;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerTank"))
        {
            Tank3DSAMCannon SAM = GetComponentInChildren<Tank3DSAMCannon>();
            SAM.enabled = true;
        }
    }
}
