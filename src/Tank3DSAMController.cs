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
    /// Every cannon is disabled, so a shot already running finishes without handing on. Entering
    /// the trigger again re-enables the first child cannon and starts a new cycle.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("PlayerTank"))
        {
            foreach (Tank3DSAMCannon cannon in GetComponentsInChildren<Tank3DSAMCannon>())
                cannon.enabled = false;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerTank"))
        {
            Tank3DSAMCannon cannon = GetComponentInChildren<Tank3DSAMCannon>();
            cannon.enabled = true;
        }
    }
}
