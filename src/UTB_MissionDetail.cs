/*
 * Shows one mission button's state. The label comes from LevelNo, and UpdateLevelState swaps the
 * locked and unlocked views. The highlight marks the mission just after the highest one reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_MissionDetail : MonoBehaviour {

	public int LevelNo = 1;
	public GameObject LockedState;
	public GameObject UnlockedState;
	public GameObject MaxSelectedUnlockedState;
	public Text MissionNoTxt;
	// Use this for initialization
	void Start () {
		MissionNoTxt.text = LevelNo + string.Empty;
	}

	public void UpdateLevelState(bool isLocked,int CurrentMaxMission)
	{
		if (isLocked) {
			LockedState.SetActive (true);
			UnlockedState.SetActive (false);
		}
		else {
			LockedState.SetActive (false);
			UnlockedState.SetActive (true);
		}

		// For example, a CurrentMaxMission of 3 highlights only the button with LevelNo 4.
		if (CurrentMaxMission+1 == LevelNo) {
			MaxSelectedUnlockedState.SetActive (true);
		} else {
			MaxSelectedUnlockedState.SetActive (false);
		}

	}

	public void UpdateAnim(bool IsAnim)
	{  
		MaxSelectedUnlockedState.SetActive (IsAnim);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
