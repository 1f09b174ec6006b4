using UnityEngine;

/// <summary>
/// Holds the hand hint for the base unlock step.
/// </summary>
public class UTB_BaseUnlockTutorial : MonoBehaviour 
{
	public GameObject HandAnimBase;
	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public void HideHand()
	{
		HandAnimBase.SetActive (false);
	}
}
