/*
 * Runs the scripted first battle of the tutorial by showing and hiding hand pointers, blocking
 * overlays and assistant dialogs as UI callbacks and Update checks fire in a fixed order. The
 * order is: select the tank, deploy it, start the battle, read the typed dialog, then fire at the
 * wall. After that the player drives forward, turns the turret left onto a tank, turns it right
 * onto a cannon, and drives on towards the HQ. Update watches the player tank's z position and
 * turret yaw, and each check fires once because a bool flag is cleared or set after it.
 * tempVector2 and the cached tank and turret references are shared between steps, so the fire-hand
 * steps depend on earlier ones having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UTB_BattleTutorial : MonoBehaviour {
	/// <summary>
	/// The only entry of TextArray, and also the text ShowDialog types when the assistant first
	/// appears.
	/// </summary>
	private const string HelloText = "This Is Enemy Base...! You Have To Break Walls By Hitting 3 Times...! You Have To Destroy Everything";
	public GameObject HandAnimDeploy, HandAnimContinue, HandAnimSelectTank,HandAnimDeployTank,HandAnimFireOnWall,HandAnimStart,FireDisable,EndBattleDisable,TankAgainSelectDisable,TankDeployDisable1,TankDeployDisable2,TankDeployDisable3,TankDeployDisable4,Assistant,AssistantTankDestroy,AssistantWallBreakFshow;
	public Transform JoystickPressArrow,Left,Right;
	Rigidbody Tankrigidbody;
	string AnimationString;
	public Text ShowText;

	string[] TextArray = {HelloText};
	/// <summary>
	/// Starts at 1 because entry 0 is already typed by ShowDialog; with a single entry, 1 equals
	/// TextArray.Length, so the first Next press goes straight to the wall-break step.
	/// </summary>
	int NextButtonIndex = 1;
	private bool DestroyCheck=false,CannonDestroyCheck=false;
	public GameObject Turretobj; 
	/// <summary>
	/// Public static so code outside this class can read them; this class only writes -1 into
	/// WallStrikes, TankStrikes and CannonStrikes when a stage ends.
	/// </summary>
	public static int WallStrikes,TankStrikes,CannonStrikes,HQStrikes;
	/// <summary>
	/// tempVector2 holds the last hand tween target; DestroyEnemyTank and StopAimAtCannon reuse the
	/// value OnFinalNextPressed leaves here.
	/// </summary>
	public Vector3 tempVector1,tempVector2;
	public GameObject Playertank;
	/// <summary>
	/// One-shot flags: each is cleared after its stopMovement call so the freeze is not repeated
	/// every frame.
	/// </summary>
	private bool freezeCheck = true;
	private bool HQ_FreezeCheck = true;
	private bool isStartMoveToTank,isStartMoveToHQ;

	// Use this for initialization
	void Start () {

		HandAnimFireOnWall.SetActive(false);
		TankAgainSelectDisable.SetActive(false);
		TankDeployDisable4.SetActive(false);
		AssistantTankDestroy.SetActive(false);
		AssistantWallBreakFshow.SetActive(false);
		// The tutorial runs only when player info exists and tutorial step 3 or earlier is
		// current; deactivating this object also stops its Update.
		if (UTB_PlayerController.getPlayerInfo() != null && UTB_Constants.Tutorial_Num <= 3)
		{
			gameObject.SetActive(true);
			StartCoroutine (deployHand ());
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Driving forward, z passes -34 first (tank-move start event), then -24 (freeze at the
		// tank point), then -22 (HQ-move start event), and finally -7 (freeze at the HQ point).
		if (GetPlayertank ()) {
			if (GetPlayertank ().transform.position.z > -34 && !isStartMoveToTank) {
				isStartMoveToTank = true;
				UTB_GAController.DesignEvent ("TutorialStart:Step4:MoveForwardToTankStart");
			}
		}

		if (GetPlayertank ()) {
			if (GetPlayertank ().transform.position.z > -22 && !isStartMoveToHQ) {
				isStartMoveToHQ = true;
				UTB_GAController.DesignEvent ("TutorialStart:Step4:MoveForwardToHQStart");

			}
		}
		if (GetPlayertank()) {
			if (GetPlayertank().transform.position.z > -24 && freezeCheck) {
				stopMovement (true);
				freezeCheck = false;

			}
		}

		if (DestroyCheck) {
			if (GetPlayertankTurret ()) {
				// eulerAngles.y is in 0–360, so a turret turned left reads near 360 downwards; any
				// yaw strictly between 300 and 343 counts as aimed at the enemy tank.
				if (GetPlayertankTurret ().transform.eulerAngles.y > 300) {
					if (GetPlayertankTurret ().transform.eulerAngles.y < 343) {
						DestroyEnemyTank ();
						DestroyCheck = false;

					}
				}
			}
		}

		if (CannonDestroyCheck) {
			if (GetPlayertankTurret ()) {
				// Turning right from 0, any yaw strictly between 9.4 and 30 counts as aimed at the
				// cannon.
				if (GetPlayertankTurret ().transform.eulerAngles.y > 9.4) {
					if (GetPlayertankTurret ().transform.eulerAngles.y < 30) {
						StopAimAtCannon ();
						CannonDestroyCheck = false;
					}
				}
			}
		}
		if (GetPlayertank()) {
			// Can only fire after DestroyEnemyHQ lifts the position freeze that stopMovement(true)
			// applied at z -24.
			if (GetPlayertank().transform.position.z > -7 && HQ_FreezeCheck) {
				stopMovement (false);
				HQ_FreezeCheck = false;

			}
		}

	}

	/// <summary>
	/// Waits one second, then points at the tank button unless the deploy hand is already showing,
	/// and raises three deploy-blocking overlays.
	/// </summary>
	IEnumerator deployHand()
	{
		yield return new WaitForSeconds (1f);
		if (!HandAnimDeployTank.activeSelf) {
			HandAnimSelectTank.SetActive (true);
		}

		TankDeployDisable1.SetActive (true);
		TankDeployDisable2.SetActive (true);
		TankDeployDisable3.SetActive (true);
	}

	public void OnDeployPressed()
	{
		UTB_GAController.DesignEvent("TutorialStart:Step4:DeployTank");
		TankAgainSelectDisable.SetActive (false);
		TankDeployDisable1.SetActive (false);
		TankDeployDisable2.SetActive (false);
		TankDeployDisable3.SetActive (false);
		TankDeployDisable4.SetActive (true);

		HandAnimDeployTank.SetActive (false);

		// The start hand appears where the deploy hand was and slides to (-332, -100) over one
		// second.
		tempVector1 = HandAnimDeployTank.transform.localPosition;
		tempVector2 = new Vector3(-332, -100, 0);

		HandAnimStart.transform.localPosition = tempVector1;
		HandAnimStart.SetActive (true);
		LeanTween.moveLocal (HandAnimStart, tempVector2, 1f);

	}


	public void OnTankPressed()
	{
		tempVector1 = HandAnimSelectTank.transform.localPosition;
		HandAnimSelectTank.SetActive (false);

		tempVector2 = new Vector3 (-114, - 124, 0);

		HandAnimDeployTank.transform.localPosition = tempVector1;
		TankAgainSelectDisable.SetActive (true);

		HandAnimDeployTank.SetActive (true);
		LeanTween.moveLocal (HandAnimDeployTank, tempVector2, 1f);
	}



	public void OnStartPressed()
	{
		UTB_GAController.DesignEvent ("TutorialStart:Step4:StartBattle");
		TankDeployDisable4.SetActive (false);
		HandAnimStart.SetActive (false);
		StartCoroutine (ShowDialog ());
		// Player control stays off during the dialog; OnNextPressed turns joystick events back on
		// when the dialog ends.
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
		GetPlayertank().GetComponent<UTB_TankController>().enabled = false;
		FireDisable.SetActive (false);
		HandAnimSelectTank.SetActive (false);
		EndBattleDisable.SetActive (true);
	}

	IEnumerator ShowDialog()
	{
		yield return new WaitForSeconds(2.0f);
		Assistant.SetActive (true);
		AnimationString = HelloText;
		SetText(ShowText);
	}

	public void OnFinalNextPressed()
	{
		tempVector1 = new Vector3(400, 100, 0);
		HandAnimFireOnWall.transform.localPosition = new Vector3(0, 0, 0);
		HandAnimFireOnWall.SetActive (true);

		tempVector2 = new Vector3 (360, - 212, 0);
		LeanTween.moveLocal (HandAnimFireOnWall, tempVector2, 1f);
	}

	public void OnNextPressed()
	{
		// Steps through TextArray; once the entries are used up, it hides the assistant, enables
		// joystick events and moves on to WallBreakTutorial.
		if (NextButtonIndex < TextArray.Length) {
			if (NextButtonIndex == 1) {
			}
			AnimationString = TextArray [NextButtonIndex++];
			SetText (ShowText);
		} else {
			Assistant.SetActive (false);
			GetPlayertank().GetComponent<UTB_TankController>().EnablejoyStickEvents(true);
			UTB_GAController.DesignEvent("TutorialStart:Step4:WallBreakDialogNext");
				WallBreakTutorial ();
			FindObjectOfType<UTB_SoundManager>().Stop(UTB_SoundManager.Sound.TextType);
		}
	}

	private void SetText(Text text)
	{
		// Types the string returned by UTB_Constants.ResolveTextSize for AnimationString at 28
		// characters per second.
		StartCoroutine(AnimateText(text, UTB_Constants.ResolveTextSize(AnimationString, 22), 28));
	}

	IEnumerator AnimateText(Text text, string str, int speed)
	{
		int length = 1;
		FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TextType);
		// Shows one more character per step, waiting 1/28 s (about 0.036 s) each time, so a
		// 100-character string takes about 3.6 s; an empty string plays and stops the typing sound
		// without changing the text.
		while (length <= str.Length)
		{
			text.text = str.Substring(0, length++);
			yield return new WaitForSeconds(1f/speed);
		}
		FindObjectOfType<UTB_SoundManager>().Stop(UTB_SoundManager.Sound.TextType);
	}

	GameObject GetPlayertank()
	{
		// The tagged lookup repeats only while the cached reference compares equal to null, which
		// in Unity also covers a destroyed object.
		if(Playertank == null)
		{
		Playertank = GameObject.FindGameObjectWithTag("PlayerTank");
		}
		return Playertank;
	}
	public void WallBreakTutorial()
	{
		OnFinalNextPressed ();
		GetPlayertank().GetComponent<UTB_TankController>().enabled = false;
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
		// Places the tank at a fixed spot for the wall-firing step, after its controller has been
		// disabled.
		Vector3 pos = new Vector3 (-3, -0.289f, -35.24f);
		GetPlayertank ().transform.position = pos;
	}
	public void RemoveFireHand()
	{
		WallStrikes = -1;
		GetPlayertank().GetComponent<UTB_TankController>().enabled = false;
		// Invoke uses the method name as a string, so renaming enableWallAssistant silently stops
		// the dialog from appearing after 2 s.
		Invoke ("enableWallAssistant",2f);
		FireDisable.SetActive (true);
		HandAnimFireOnWall.SetActive (false);
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
		Tankrigidbody = GetPlayertank ().GetComponent<Rigidbody> ();
		// Replaces all constraints on the tank body with an X/Y rotation lock.
		Tankrigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}

	public void StopAimAtCannon()
	{
		Right.gameObject.SetActive (false);
		// Snaps the turret yaw to 11, inside the 9.4–30 window Update checks, so the cannon shot
		// lines up.
		GetPlayertankTurret ().transform.eulerAngles = new Vector3 (GetPlayertankTurret ().transform.rotation.x, 11, GetPlayertankTurret ().transform.rotation.z);
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
		GetPlayertank().GetComponent<UTB_TankController>().enabled = false;
		HandAnimFireOnWall.transform.localPosition = new Vector3(0, 0, 0);
		HandAnimFireOnWall.SetActive (true);
		// Reuses tempVector2, still (360, -212) from OnFinalNextPressed, as the fire hand's
		// target.
		LeanTween.moveLocal (HandAnimFireOnWall, tempVector2, 1f);
		FireDisable.SetActive (false);
	}


	public void ContinueTutorial()
	{
		HandAnimFireOnWall.SetActive (false);
		// The continue hand appears 4 s later, through a name-based Invoke.
		Invoke ("EnableContinueHand",4);
	}

	public void stopMovement(bool isTankPoint)
	{
		if (isTankPoint) {
			UTB_GAController.DesignEvent ("TutorialStart:Step4:MoveForwardToTankEnd");
		} else {
			UTB_GAController.DesignEvent ("TutorialStart:Step4:MoveForwardToHQEnd");
		}


		GetPlayertank().GetComponent<UTB_TouchCameraControl>().CallRotateCannon(1);
		// Overwrites every constraint flag with a position freeze, which drops the rotation locks
		// set earlier.
		Tankrigidbody.constraints = RigidbodyConstraints.FreezePosition;
		GetPlayertank().GetComponent<UTB_TankController>().enabled = false;
		JoystickPressArrow.gameObject.SetActive (false);
		Left.gameObject.SetActive (true);
		StartCoroutine (TurnJoystick ());
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(true);
		// Called only to refresh the cached Turretobj field.
		GetPlayertankTurret ();
		DestroyCheck = true;
	}
	public void DestroyEnemyTank()
	{
		FireDisable.SetActive (false);
		// Snaps the turret yaw to 338, inside the 300–343 window that triggered this call.
		GetPlayertankTurret ().transform.eulerAngles = new Vector3 (GetPlayertankTurret ().transform.rotation.x, 338, GetPlayertankTurret ().transform.rotation.z);
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
		Left.gameObject.SetActive (false);
		HandAnimFireOnWall.transform.localPosition = new Vector3(0, 0, 0);
		HandAnimFireOnWall.SetActive (true);
		LeanTween.moveLocal (HandAnimFireOnWall, tempVector2, 1f);
	}

	public void DestroyEnemyHQ()
	{
		CannonStrikes = -1;
		FireDisable.SetActive (true);
		GetPlayertank ().GetComponent<UTB_TankController> ().EnableTouchCameraController (false);
		HandAnimFireOnWall.SetActive (false);
		GetPlayertank().GetComponent<UTB_TankController>().enabled = true;
		GetPlayertank ().GetComponent<UTB_TankController> ().EnableTouchCameraController (false);
		JoystickPressArrow.gameObject.SetActive (true);
		StartCoroutine (MoveJoystick ());
		Tankrigidbody = GetPlayertank ().GetComponent<Rigidbody> ();
		// Clearing first and then setting only the X/Y rotation lock releases the position freeze
		// from stopMovement so the tank can drive to the HQ.
		Tankrigidbody.constraints = RigidbodyConstraints.None;
		Tankrigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}


	public void WallOkPressed()
	{
		UTB_GAController.DesignEvent ("TutorialStart:Step4:WallDestoryedDialogNext");
		AssistantWallBreakFshow.SetActive (false);
		JoystickPressArrow.gameObject.SetActive (true);
		StartCoroutine (MoveJoystick ());
		GetPlayertank().GetComponent<UTB_TankController>().enabled = true;
	}

	public void TankOkPressed()
	{
		UTB_GAController.DesignEvent ("TutorialStart:Step4:TankDestroyedDialogNext");
		AssistantTankDestroy.SetActive (false);
		Right.gameObject.SetActive (true);
		StartCoroutine (TurnJoystick ());

		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(true);

	}

	public void DestroyEnemyCannon()
	{
		TankStrikes = -1;
		GetPlayertank().GetComponent<UTB_TouchCameraControl>().CallRotateCannon(2);
		GetPlayertank ().GetComponent<UTB_TankController> ().EnableTouchCameraController (false);
		// Name-based Invoke: the tank-destroyed dialog shows 2 s later; CannonDestroyCheck then
		// waits for the right turn.
		Invoke ("enableTankAssistant", 2f);
		FireDisable.SetActive (true);
		HandAnimFireOnWall.SetActive (false);
		CannonDestroyCheck = true;
	}
	void enableTankAssistant()
	{
		AssistantTankDestroy.SetActive (true);
	}
	void enableWallAssistant()
	{
		AssistantWallBreakFshow.SetActive (true);
	}

	void EnableTouchCam()
	{
		GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(true);
	}

	void EnableContinueHand()
	{
		HandAnimContinue.SetActive (true);
	}

	GameObject GetPlayertankTurret()
	{
		// Reads Turret from the tank controller on every call, so the cached field follows
		// whatever the controller currently holds.
		Turretobj = GetPlayertank().GetComponent<UTB_TankController> ().Turret;
		return Turretobj; 
	}

	IEnumerator MoveJoystick()
	{
		UTB_GAController.DesignEvent ("TutorialStart:Step2:MoveJoystick");
		// Each 2.5 s cycle shrinks the arrow to 0.7 over 0.5 s, raises it 90 units over 1.5 s and
		// restores scale over 0.5 s, then snaps it back down; the loop ends at the first check
		// after the arrow is deactivated.
		while (JoystickPressArrow.gameObject.activeSelf) {
			LeanTween.scale (JoystickPressArrow.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(()=>{
				LeanTween.moveLocalY(JoystickPressArrow.gameObject,JoystickPressArrow.transform.localPosition.y + 90f,1.5f).setOnComplete(()=>{
				LeanTween.scale(JoystickPressArrow.gameObject,Vector2.one,0.5f);
					});
			});
			yield return new WaitForSeconds (2.5f);
			JoystickPressArrow.transform.localPosition = new Vector3 (JoystickPressArrow.transform.localPosition.x,JoystickPressArrow.transform.localPosition.y-90,JoystickPressArrow.transform.localPosition.z);
		}
	}

	IEnumerator TurnJoystick()
	{
		// Only one arrow is normally active, and it decides which analytics event is sent.
		if (Left.gameObject.activeSelf) {
			UTB_GAController.DesignEvent ("TutorialStart:Step2:RotateTurretLeft");
		} else if (Right.gameObject.activeSelf) {
			UTB_GAController.DesignEvent ("TutorialStart:Step2:RotateTurretRight");
		}
		// A left cycle runs 2.5 s of tweens inside a 3 s wait: shrink, slide 120 units left,
		// restore scale, then jump back 120 to the right.
		while (Left.gameObject.activeSelf) {
			LeanTween.scale (Left.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(()=>{
				LeanTween.moveLocalX(Left.gameObject,Left.transform.localPosition.x-120,1.5f).setOnComplete(()=>{
					LeanTween.scale(Left.gameObject,Vector2.one,0.5f);
				});
			});
			yield return new WaitForSeconds (3);
			Left.transform.localPosition = new Vector3 (Left.transform.localPosition.x+120,Left.transform.localPosition.y,Left.transform.localPosition.z);
		}
		// A right cycle slides 120 units right, restores scale over 1 s, cancels any tween still
		// running on the arrow, then moves it back 120.
		while (Right.gameObject.activeSelf) {
			LeanTween.scale (Right.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(()=>{
				LeanTween.moveLocalX(Right.gameObject,Right.transform.localPosition.x+120,1.5f);
			});
			yield return new WaitForSeconds (2);
			LeanTween.scale(Right.gameObject,Vector2.one,1f);
			yield return new WaitForSeconds (2);
			LeanTween.cancel (Right.gameObject);
			Right.transform.localPosition = new Vector3 (Right.transform.localPosition.x-120,Right.transform.localPosition.y,Right.transform.localPosition.z);
		}

	}

	public void TankSelected()
	{
	}
}
