using UnityEngine;

/// <summary>
/// Fetches the player info once in Start and does nothing per frame.
/// </summary>
public class UTB_EnergyTimerShow : MonoBehaviour {

	UTB_PlayerInfoBO playerInfo;
	float Timee = 0f;
	bool IsTime = false;

	// Use this for initialization
	void Start () {
		playerInfo = UTB_PlayerController.getPlayerInfo();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
