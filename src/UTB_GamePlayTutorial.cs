/*
 * Runs the first-mission tutorial by showing hint arrows and buttons as the player reaches
 * triggers and aims at the first two enemy tanks. Start turns the object off when the player's
 * is_tutorial_completed is above 1. OnBeginPressed starts the joystick hint. The encounter events
 * stop the tank and show the turret-turn hints. Aiming at Tank1 enables firing, and LeftDone leads
 * to the right-turn hint. The static Halt flags are shared with other scripts, and Update snaps
 * the turret yaw each frame when it points near Tank1 or Tank2.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class UTB_GamePlayTutorial : MonoBehaviour {
    public Transform ButtonFire;
    public Transform ButtonZoom;
    public Transform endButton;
    private Camera MainCameraObject;

    public Transform Tank1;
    public Transform Tank2;
    public Transform Tank3;
    public GameObject Playertank;
    public Transform TankEncounter1;
    public Transform TankEncounter2;
    public Transform TankEncounter3;
    public Transform TankEncounter0;
    public GameObject AimSprite;

    /// <summary>
    /// OnDisable clears HaltMovement, HaltRotation, HaltLeftRotation and HaltTurretRotation, while
    /// HaltRightRotation keeps its value.
    /// </summary>
    public static bool HaltRotation = false, HaltLeftRotation, HaltTurretRotation, HaltRightRotation;
    public static bool HaltMovement = false;

    public Transform ArrowAnimator;

    public Tank3DTurretRotationMonitor TurretMonitor;

    public Text TutorialText;



    public Transform FireButton;
    public Transform ZoomButton;
    public Transform Left;
    public Transform Right;
    public Transform JoystickPressArrow;
	public Transform ZoomArrow;
    public Transform TutorialPanel;

	public GameObject firingButtonHud;
	public GameObject firingButtonArrow;

    public GameObject Turretobj;
	public GameObject ScreenSwipeAlpha;

    public GameObject MissionStartHand;
    public GameObject joystick;

    /// <summary>
    /// These are static events, so the handlers are removed in OnDisable to stop calls into a
    /// disabled tutorial. Both encounter events go to the same OnTankEncounter.
    /// </summary>
    void OnEnable()
    {
        Tank3DEncounter.OnTankEncounter += OnTankEncounter;
        UTB_TankController.OnTankEncounter += OnTankEncounter;
        UTB_TurretAimScript.OnTankEnemyTank += OnEnemyTankDetected;
    }

    void OnDisable()
    {
        Tank3DEncounter.OnTankEncounter -= OnTankEncounter;
        UTB_TankController.OnTankEncounter -= OnTankEncounter;
        UTB_TurretAimScript.OnTankEnemyTank -= OnEnemyTankDetected;
        HaltMovement = false;
        HaltRotation = false;
        HaltLeftRotation = false;
        HaltTurretRotation = false;
    }

    /// <summary>
    /// Each call looks the turret up again through GetPlayertank and GetComponent, and stores it in
    /// Turretobj.
    /// </summary>
    GameObject GetPlayertankTurret()
    {
        Turretobj = GetPlayertank().GetComponent<UTB_TankController> ().Turret;
        return Turretobj;
    }


    void Start()
    {
        MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // With no player info the tutorial runs. Turning the object off here also runs OnDisable,
        // which removes the event handlers.
        if (UTB_PlayerController.getPlayerInfo() != null && UTB_PlayerController.getPlayerInfo().is_tutorial_completed > 1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            MissionStartHand.SetActive (true);
        }
    }

    /// <summary>
    /// Each loop shrinks the arrow, raises it 90 units over 1.5 seconds, then grows it back. This
    /// makes 2.5 seconds in all, which matches the wait, and then the arrow drops back by 90. The
    /// arrow's active state is checked only between cycles.
    /// </summary>
    IEnumerator MoveJoystick()
    {
        UTB_GAController.DesignEvent("TutorialStart:Step2:MoveJoystick");
        while (JoystickPressArrow.gameObject.activeSelf)
        {
            LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
            {
                LeanTween.moveLocalY(JoystickPressArrow.gameObject, JoystickPressArrow.transform.localPosition.y + 90f, 1.5f).setOnComplete(() =>
                {
                    LeanTween.scale(JoystickPressArrow.gameObject, Vector2.one, 0.5f);
                });
            });
            yield return new WaitForSeconds(2.5f);
            JoystickPressArrow.transform.localPosition = new Vector3(JoystickPressArrow.transform.localPosition.x, JoystickPressArrow.transform.localPosition.y - 90f, JoystickPressArrow.transform.localPosition.z);
        }

    }

    /// <summary>
    /// Touch camera control is turned off so the tank is steered only through the joystick during
    /// this step.
    /// </summary>
    public void OnBeginPressed()
    {
        UTB_GAController.DesignEvent("TutorialStart:Step2:Begin");
        MissionStartHand.SetActive (false);
        ButtonFire.gameObject.SetActive(false);
        endButton.gameObject.SetActive(false);
        JoystickPressArrow.gameObject.SetActive(true);
        StartCoroutine(MoveJoystick());
        GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
    }

    public void RightDOne()
    {
        UTB_GAController.DesignEvent("TutorialStart:Step2:RotateTurretRigh:DestoryEnemy2");
        FireButton.gameObject.SetActive(false);
        ButtonFire.gameObject.SetActive(false);
    }
    public void LeftDone()
    {
        UTB_GAController.DesignEvent("TutorialStart:Step2:RotateTurretLeft:DestoryEnemy1");
        GetPlayertank().GetComponent<UTB_TouchCameraControl>().CallRotateCannon(2);
        FireButton.gameObject.SetActive(false);
        ButtonFire.gameObject.SetActive(false);
        // OnFirstFireDetected waits 4 seconds and then hands over to the right-turn step.
        StartCoroutine(OnFirstFireDetected());
    }

    GameObject GetPlayertank()
    {
        // The tank is found by tag only once and then cached. If no tank is found, the lookup runs
        // again on the next call.
        if (Playertank == null)
        {
            Playertank = GameObject.FindGameObjectWithTag("PlayerTank");
        }
        return Playertank;
    }

    public void OnEnemyTankDetected(bool status, GameObject detectedTank)
    {
        // Only the first enemy counts while it exists; aiming at any other tank clears
        // isTutorialDone and returns. A lost target (status false) changes nothing.
        if (status && Tank1 != null)
        {

            // Tanks are compared by object name, so two enemies with the same name count as Tank1.
            if (Tank1.name != detectedTank.name)
            {
                UTB_TurretAimScript.isTutorialDone = false;
                return;
            }

            FireButton.gameObject.SetActive(true);
            ButtonFire.gameObject.SetActive(true);
            Left.gameObject.SetActive(false);

            // This sets the turret pitch to -5 degrees and keeps its yaw and roll.
            Vector3 rot = GetPlayertank().GetComponentInChildren<UTB_TurretAimScript>().gameObject.transform.eulerAngles;
            rot = new Vector3(-5, rot.y, rot.z);
            GetPlayertank().GetComponentInChildren<UTB_TurretAimScript>().gameObject.transform.eulerAngles = rot;
            GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
            Vector3 sizee = new Vector3(8, 8, 8);
            Tank1.gameObject.GetComponent<BoxCollider>().size = sizee;
        }
        else if (status)
        {
            FireButton.gameObject.SetActive(true);
            ButtonFire.gameObject.SetActive(true);
            Right.gameObject.SetActive(false);
            GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(false);
            Vector3 sizee = new Vector3(10, 10, 10);
            if (Tank2)
            {
                Tank2.gameObject.GetComponent<BoxCollider>().size = sizee;
            }
        }
    }


    GameObject GetAimSprite()
    {
        // The aim sprite is looked up by the "Aim" tag and cached.
        if (AimSprite == null)
        {
            AimSprite = GameObject.FindGameObjectWithTag("Aim");
        }
        return AimSprite;
    }

    IEnumerator OnFirstFireDetected()
    {
        // The 4 second wait gives the first shot time to land before the collider is turned off
        // (if the tank is not gone already) and the right-turn hint starts.
        yield return new WaitForSeconds(4f);
        if (Tank1)
        {
            Tank1.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(true);
        // Setting maxSpeed to 0 keeps the tank in place while camera control is handed back for
        // turning.
        GetPlayertank().GetComponent<UTB_TankController>().maxSpeed = 0;
        Right.gameObject.SetActive(true);
        UTB_TurretAimScript.isTutorialDone = false;
        StartCoroutine(TurnJoystick());
    }

    /// <summary>
    /// Trigger 0 stops the tank, sets the halt flags and starts the left-turn hint. Trigger 1 skips
    /// the turret steps if Tank1 is still alive. Ids 2 and 3 do nothing.
    /// </summary>
    void OnTankEncounter(int id)
    {
        if (id == 0)
        {
            GetPlayertank().GetComponent<UTB_TankController>().maxSpeed = 0;
            GetPlayertank().GetComponent<UTB_TankController>().EnableTouchCameraController(true);
            HaltMovement = true;
            HaltRotation = true;
            TankEncounter0.gameObject.SetActive(false);
            JoystickPressArrow.gameObject.SetActive(false);
            Left.gameObject.SetActive(true);
            GetPlayertank().GetComponent<UTB_TouchCameraControl>().CallRotateCannon(1);
            StartCoroutine(TurnJoystick());
        }
        if (id == 1)
        {
            TankEncounter1.gameObject.SetActive(false);
            if (Tank1 && Tank1.GetComponent<HealthController>().health > 0)
            {
                // Tank1 is still alive when trigger 1 is reached, so the player goes straight to
                // firing.
                ByPassLeftRightTurret();
            }
        }
        if (id == 2)
        {
            
        }
        if (id == 3)
        {
           
        }

    }

    /// <summary>
    /// The left loop runs first and then the right loop, so one coroutine can play both hints in
    /// turn. Each loop stops once its arrow is no longer active.
    /// </summary>
    IEnumerator TurnJoystick()
    {
        if (Left.gameObject.activeSelf)
        {
            UTB_GAController.DesignEvent("TutorialStart:Step2:RotateTurretLeft");
        }
        else if (Right.gameObject.activeSelf)
        {
            UTB_GAController.DesignEvent("TutorialStart:Step2:RotateTurretRight");
        }
        while (Left.gameObject.activeSelf)
        {
            // The arrow shrinks for 0.5 seconds, slides 120 units left for 1.5 seconds, then grows
            // back for 0.5 seconds. This ends within the 3-second wait, after which it is moved
            // back by 120.
            LeanTween.scale(Left.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
            {
                LeanTween.moveLocalX(Left.gameObject, Left.transform.localPosition.x - 120f, 1.5f).setOnComplete(() =>
                {
                    LeanTween.scale(Left.gameObject, Vector2.one, 0.5f);
                });
            });
            yield return new WaitForSeconds(3f);
            Left.transform.localPosition = new Vector3(Left.transform.localPosition.x + 120f, Left.transform.localPosition.y, Left.transform.localPosition.z);
        }
        while (Right.gameObject.activeSelf)
        {

            LeanTween.scale(Right.gameObject, Vector2.one * 0.7f, 0.5f).setOnComplete(() =>
            {
                LeanTween.moveLocalX(Right.gameObject, Right.transform.localPosition.x + 120f, 1.5f);
            });
            yield return new WaitForSeconds(2f);
            LeanTween.scale(Right.gameObject, Vector2.one, 1f);
            yield return new WaitForSeconds(2f);
            // Any tween still running is cancelled before the 120-unit reset, so the arrow's
            // offset does not build up from one cycle to the next.
            LeanTween.cancel(Right.gameObject);
            Right.transform.localPosition = new Vector3(Right.transform.localPosition.x - 120f, Right.transform.localPosition.y, Right.transform.localPosition.z);
        }

    }

    /// <summary>
    /// Hides both turn hints and the turret monitor, then pulses the fire button in a loop until
    /// WaitTankKill sees Tank1 die.
    /// </summary>
    private void ByPassLeftRightTurret()
    {
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        TurretMonitor.gameObject.SetActive(false);
        StartCoroutine(WaitTankKill(1));
        ButtonFire.gameObject.SetActive(true);
        FireButton.gameObject.SetActive(true);
        LeanTween.scale(FireButton.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }

    /// <summary>
    /// Polls the chosen tank's health every 2 seconds. The loop also ends once the tank object is
    /// destroyed, because the Transform then tests false.
    /// </summary>
    IEnumerator WaitTankKill(int id)
    {
        if (id == 1)
        {
            while (Tank1 && Tank1.GetComponent<HealthController>().health > 0)
            {
                yield return new WaitForSeconds(2);
            }
            FireButton.gameObject.SetActive(false);
            // Once Tank1 is dead, the fire button is hidden and the next encounter trigger is
            // turned on.
            TankEncounter2.gameObject.SetActive(true);
        }
        if (id == 2)
        {
            while (Tank2 && Tank2.GetComponent<HealthController>().health > 0)
            {
                yield return new WaitForSeconds(2);
            }
        }
        if (id == 3)
        {
            while (Tank3 && Tank3.GetComponent<HealthController>().health > 0)
            {
                yield return new WaitForSeconds(2);
            }
			ZoomArrow.gameObject.SetActive(false);
            FireButton.gameObject.SetActive(false);
            // This hides the tutorial text together with its parent panel.
            TutorialText.transform.parent.gameObject.SetActive(false);
        }
    }

    bool tank1 = true;
    bool tank2 = true;

    public void Tank1Detected()
    {
        // Snaps yaw to 338 degrees, keeping pitch and roll.
        GetPlayertankTurret().transform.eulerAngles = new Vector3(GetPlayertankTurret().transform.eulerAngles.x, 338, GetPlayertankTurret().transform.eulerAngles.z);
    }


    public void Tank2Detected()
    {
        // This sets the turret yaw to 27.5 degrees and keeps its pitch and roll.
        GetPlayertankTurret().transform.eulerAngles = new Vector3(GetPlayertankTurret().transform.eulerAngles.x, 27.5f, GetPlayertankTurret().transform.eulerAngles.z);
    }

    /// <summary>
    /// The yaw runs from 0 to 360. Any yaw in (300, 349) snaps to 338, which lies inside that
    /// range, so the turret stays locked there every frame while Tank1 exists. In the same way,
    /// 27.5 lies inside (27, 50) and holds the turret while Tank2 exists.
    /// </summary>
    void Update()
    {
        if (Tank1 && GetPlayertankTurret())
        {
            if (GetPlayertankTurret().transform.eulerAngles.y > 300 && GetPlayertankTurret().transform.eulerAngles.y < 349)
            {
                Tank1Detected();
                tank1 = false;
            }
        }
        if (Tank2 && GetPlayertankTurret())
        {
            if (GetPlayertankTurret().transform.eulerAngles.y > 27 && GetPlayertankTurret().transform.eulerAngles.y < 50)
            {
                Tank2Detected();
                tank2 = false;
            }
        }
    }

}
