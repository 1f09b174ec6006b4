/*
 * Runs the hand-pointer tutorial before online play. It hooks MainMenu events and shows the
 * pointer after a second. When PlayClicked is set, a timed sequence animates the hand,
 * auto-selects a matchmaking panel and records the tutorial step.
 */
using UnityEngine;
using System.Collections;

public class Tank3DBeforeOnlinePlayTutorial : MonoBehaviour {
	/// <summary>
	/// Static so other code can raise it; Update clears it and starts the opponent sequence once
	/// per set.
	/// </summary>
	public static bool PlayClicked = false;
	public Transform OptionsButton;
	public Transform PlayEnforcer;
	public GameObject Pointer, HandAnim, TopBarBlock;

	UTB_PlayerInfoBO localplayer;

	void OnEnable () {
		MainMenu.OnPlayPressed += OnPlayPressed;
		MainMenu.OnLevel1Pressed += OnToGamePlayPressed;		
		Invoke ("ShowHand", 1f); 
	}
	void OnDisable () {
		MainMenu.OnPlayPressed -= OnPlayPressed;
		MainMenu.OnLevel1Pressed -= OnToGamePlayPressed;
	}
	
	void Start () {
		OptionsButton.gameObject.SetActive (false); 
	}

	void Update(){
		if(PlayClicked){
			PlayClicked = false;
			SelectOpponent();
		}
	}

	void OnPlayPressed () {
	}

	void ActivateObject (Transform objectToActivate, string str, int width) {
		objectToActivate.gameObject.SetActive (true);
		TextMesh[] text = objectToActivate.GetComponentsInChildren<TextMesh> ();
		
		foreach (TextMesh item in text) {
			// Only the first child TextMesh with empty text gets the string; the others are left
			// alone.
			if(item.text.Equals(string.Empty)){
				SetText(item, str, width);
				break;
			}
		}
	}

	void SetText (TextMesh text, string str, int width) {
		StartCoroutine(AnimateText(text, Constants.ResolveTextSize(str, width), 28));
	}
	IEnumerator AnimateText (TextMesh text, string str, int speed) {
		int length = 1;
		// Reveals one more character each 1/28 second, so a 14-character string takes about half a
		// second.
		while (length <= str.Length) {
			text.text = str.Substring(0, length++);
			yield return new WaitForSeconds (1f / speed);
		}
	}

	void OnToGamePlayPressed () {
		PlayEnforcer.gameObject.SetActive (false);
	}

	public void resetPointerPosition(){
	}

	void ShowHand()
	{
		Pointer.transform.localPosition = new Vector3(321f, 127f, -70);
		Pointer.SetActive (true);
		TopBarBlock.SetActive (true);
	}

	void SelectOpponent()
	{
		Pointer.SetActive(false);
		HandAnim.SetActive (true);
		LeanTween.moveLocal(HandAnim, new Vector3(165f,-35f, -70f) , 1f);
		// Both delays count from now, so the panel is selected at 4 s and the hand moves on at 5
		// s.
		Invoke ("SelectOpponent1", 4f);
		Invoke ("SelectAttack", 5f);
	}

	void SelectOpponent1()
	{
		UTB_GAController.DesignEvent ("PlayOnline:Tutorial:PlayerSelected");
		if (GameObject.FindObjectOfType<UTB_UIMatchMakingInfo> () != null) {
			GameObject.FindObjectOfType<UTB_UIMatchMakingInfo>().AutoSelectPanel();
		}
	}

	void SelectAttack()
	{
		LeanTween.moveLocal(HandAnim, new Vector3(-52f,-211f, -70f) , 1f);
		ServerPreference.SetTutorial (1);
	}

	public void removeHand()
	{
		UTB_GAController.DesignEvent ("PlayOnline:TutorialEnd");
		HandAnim.SetActive (false);
	}
}
