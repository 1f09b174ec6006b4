/*
 * Drives the first warehouse tutorial. Start hides it once the player's is_tutorial_completed is
 * above zero; otherwise it shows the assistant and types the welcome text. Button handlers then
 * step through fixed stages, switching blocker and hand objects, tweening the hand with LeanTween
 * and sending analytics events. Returning from the warehouse marks tutorial state 1 and forces a
 * sync.
 */
using UnityEngine;
using System.Collections;

public class UTB_ToturialWareHouse : MonoBehaviour {
	private const string WelcomeText = "Welcome To Ultimate Tank Battle...!";
	private const string HelloText = "";
	private const string HelloText2 = "Welcome for third time...!";
	private const string HelloText3 = "Welcome for 4th time...!";

	public GameObject MyBaseButton;
	public GameObject Assistant;
	public GameObject Assistant2;
	public GameObject WareHouseFirstTime;
	public GameObject handAnim;

	public GameObject DownBlock;
	public GameObject upperBlock;
	public GameObject upperBlock2;
	public GameObject leftBlock;
	public GameObject DownHalf;
	public GameObject wareHouseBlock;
	public GameObject MissionBlock;
	public GameObject backButton;

	public GameObject Missionhand;
	public GameObject MissionLeftBlock;

	public GameObject collectionBlock;
	public GameObject WHbackHand;

	public UnityEngine.UI.Text showText;
	public UnityEngine.UI.Text showText2;

	private string[] TextArray = {
		WelcomeText
	};

	private string AnimationString;

	/// <summary>
	/// TextArray holds only one line, so with the index starting at 1 the first OnNextPressed goes
	/// straight to the warehouse stage.
	/// </summary>
	private int NextButtonIndex = 1;

	// Use this for initialization
	void Start () {

		if (UTB_PlayerController.getPlayerInfo ().is_tutorial_completed > 0) {
			this.gameObject.SetActive (false);
		} else {
			MyBaseButton.SetActive (true);
			Assistant.SetActive (true);

			AnimationString = WelcomeText;
			SetText(showText);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void SetText(UnityEngine.UI.Text text) {
		StartCoroutine(AnimateText(
			text,
			UTB_Constants.ResolveTextSize(AnimationString, 22),
			28
			));
	}

	/// <summary>
	/// Reveals str one more character every 1/speed seconds, so at 28 a 35-character line takes
	/// 1.25 seconds; the typing sound plays the whole time.
	/// </summary>
	IEnumerator AnimateText(UnityEngine.UI.Text text, string str, int speed) {
		int length = 1;
		FindObjectOfType<UTB_SoundManager> ().Play (UTB_SoundManager.Sound.TextType);
		while (length <= str.Length) {
			text.text = str.Substring (0, length++);
			yield return new WaitForSeconds (1.0f / speed);
		} 
		FindObjectOfType<UTB_SoundManager> ().Stop (UTB_SoundManager.Sound.TextType);
	}

	public void OnNextPressed() {
		if(this.NextButtonIndex < this.TextArray.Length) {
			this.AnimationString = this.TextArray[(this.NextButtonIndex++)];
			SetText(showText);
		} else {
			Assistant.SetActive(false);
			WareHouseFirstTime.SetActive(true);
			handAnim.SetActive (true);
		}
		// Stops the typing sound even if a line is still being typed.
		FindObjectOfType<UTB_SoundManager> ().Stop (UTB_SoundManager.Sound.TextType);
	}
	public void MoveToBuy(){

		UTB_GAController.DesignEvent ("TutorialStart:Step1");
		// Tweens the hand to local (-275, -134) over one second, the same spot where
		// OnNextAssistant2 later places the back hand.
		LeanTween.moveLocal (handAnim, new Vector3 (-275f, -134f, 0f), 1f);
		DownBlock.SetActive (true);			
	}
	public void moveToCollection(){
		this.OnNextAssistant2 ();
	}
	public void callAssistant2(){
		DownBlock.SetActive (true);
		Assistant2.SetActive (true);
		leftBlock.SetActive (true);
		handAnim.SetActive(false);
		AnimationString = "You Can Upgrade Your Tank Here...!!";
		SetText (showText2);
	}
	public void OnNextAssistant2(){
		upperBlock.SetActive (false);
		upperBlock2.SetActive (true);
		Assistant2.SetActive (false);
		this.WHbackHand.SetActive (true);
		// Anchors the hand to the top-left corner before it is hidden.
		this.handAnim.GetComponent<RectTransform>().anchorMax = new Vector2(0,1);
		this.handAnim.GetComponent<RectTransform>().anchorMin = new Vector2(0,1);
		WHbackHand.transform.localPosition = new Vector3 (-275,-134,0);
		handAnim.SetActive (false);
		LeanTween.moveLocal (WHbackHand, new Vector3 (-355f, 170f, 0f), 1f);

	}
	public void OnWareHouseBAckPressed(){
		UTB_GAController.DesignEvent ("TutorialStart:Step1:BuyTank:Collection:Back");
		WHbackHand.SetActive (false);
		handAnim.SetActive (false);
		upperBlock.SetActive(true);
		DownBlock.SetActive (false);
		wareHouseBlock.SetActive (true);
		MissionBlock.SetActive (true);
		DownHalf.SetActive(false);

		LeanTween.moveLocal (handAnim, new Vector3 (250f, -200f, 0f), 3f);
		// showHand is called by name, so renaming it breaks this call. It fires at 2.3 s, while
		// the 3 s hand tween is still running.
		Invoke ("showHand", 2.3f);

		// The tutorial step is stored locally and queued for sync, then a sync is forced with no
		// callback.
		UTB_Constants.Tutorial_Num = 1;
		UTB_SyncManager.SetTutorialStateInSync(1);
		FindObjectOfType<UTB_GameState> ().ForceSync (null);
	}
	private void showHand(){
		UTB_GAController.DesignEvent ("TutorialStart:Step1:Complete");
		handAnim.SetActive(true);
	}
	public void OnMissionPressed(){
		UTB_GAController.DesignEvent ("TutorialStart:Step2");
		UTB_GAController.DesignEvent ("TutorialStart:Step2:MissionSelection");
		WareHouseFirstTime.SetActive (false);
		handAnim.SetActive (false);
		Missionhand.SetActive (true);
		LeanTween.moveLocal (Missionhand, new Vector3 (456f, -188f, 0f), 2f);
		MissionLeftBlock.SetActive (true);
	}
}
