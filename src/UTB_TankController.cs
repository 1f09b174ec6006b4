/*
 * Drives one tank. Update runs LocalUpdate for body sway, hull-follows-turret turning, editor
 * keyboard input, the movement sound, track texture scrolling and righting a tank stuck off the
 * ground. FixedUpdate runs LocalFixedUpdate, which spins the tire meshes and sets WheelCollider
 * motor or brake torque from forwardRatio and the speed curve. Input arrives through CNJoystick
 * events, subscribed in OnEnable and reset by SetPlayerControlledTank. Fire methods hand off to
 * the rocket and gun controllers, and in battles OnItemPlaced and the death hook mark opponents
 * and report to UTB_BattleBaseController.
 */
using System;
using UnityEngine;

public class UTB_TankController : MonoBehaviour
{
    /// <summary>
    /// Turns wheel rpm into tire mesh spin; for example, rpm 30 at 0.02 s per step rotates a tire 6
    /// degrees.
    /// </summary>
    private const float tireDispTorque = 10.0f;
    public bool IsDestoyed
    {
        get
        {
            return this.Isdestoryed;
        }
    }

    public bool IsEnemyTank
    {
        get { return IsOpponentTank; }
    }

    #region Variables

    //these transforms should be childrens of Wheel Colliders in same order
    public GameObject Corners;
    /// <summary>
    /// AutoFlip reads the first and last entries of each array as the end wheels, so both arrays
    /// must be non-empty.
    /// </summary>
    public WheelCollider[] leftWheels;      //left wheels start with front to back  
    public WheelCollider[] rightWheels;     //right wheels start with front to back
    public WheelCollider leftMiddle;
    public WheelCollider rightMiddle;
    public GameObject[] rightTires;
    public GameObject[] leftTires;

    /// <summary>
    /// Keys set it to -1, 0 or 1; the joystick sets it from its y value.
    /// </summary>
    public float forwardRatio = 0f;
    public float sidewaysRatio = 0f;
    public float wheelTorque;
    public float steeringAngle;
    public float maxSpeed;
    public Renderer rightChain;
    public Renderer leftChain;
    float currentOffsetYRight = 0;
    float currentOffsetYLeft = 0;
    public AnimationCurve curve;
    /// <summary>
    /// Seconds in a row with all six checked wheels off the ground before AutoFlip resets the tank.
    /// </summary>
    const float NO_WHEEL_LIMIT = 5.0f;

    private CNJoystick joystick;

    public GameObject Turret;
    public GameObject gun;
    public GameObject Explosion;
    public Transform TargetCamera;
    private Rigidbody body;
    public UnityEngine.NavMeshAgent agent;
    private Vector3 DragVector;
    private Vector3 zero;
    public Vector3 forceVectorGun = Vector3.zero;
    public Vector3 forceVectorTurret = Vector3.zero;

    private float lastVal;
    private float TurretRotation;
    public Event OnPlayerTankChange;
    public static Action<int> OnTankEncounter;

    public bool IsPlayerControlTank;
    public bool IsMissionTank;
    public bool IsOpponentTank;
    public bool Isdestoryed;
    public bool EnableTankStrikeControlz;

    public RocketController rocketController;
    public GunController gunController;
    private Vector3 locPosOld;
    private float oldSpeed;
    private float speedLeft;
    private float speedRight;

    public float chainBias = 0.1f;
    public float wheelBias = 0.1f;
    #endregion
	// Use this for initialization
	void Start ()
    {
        locPosOld = transform.localPosition;
        // Unless the rocket overrides it, rocket damage comes from the HealthController on this
        // object, which must exist.
        if (!rocketController.OverrideDamage)
        {
            rocketController.damage = gameObject.GetComponent<HealthController>().damage;
        }
        body = GetComponent<Rigidbody>();
        zero = new Vector3(0f, 0f, 0f);
    }

    public UnityEngine.NavMeshAgent GetAgent()
    {
        if (agent == null)
        {
            agent = GetComponent<UnityEngine.NavMeshAgent>();
        }
        return agent;
      
    }

    private bool IsTutStepComp;
    public void fireRocket()
    {
        if (gameObject.CompareTag ("PlayerTank"))
        {
            FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
		}
		RaycastHit aimCheck;
		Vector3 fwd = new Vector3(0.0f, 0.0f, 100.0f);
		fwd = rocketController.transform.TransformDirection(fwd);
		Debug.DrawLine(rocketController.transform.position, fwd * 1000);
		// The kill-shot check only logs, and it runs only when one enemy is left and the forward
		// ray hits; for example, health 30 against damage 40 gives -10 and logs. The rocket fires
		// either way.
		if (FindObjectOfType<Tank3DLevelController> ().RemainingEnemies() == 1 && Physics.Raycast(rocketController.transform.position, fwd, out aimCheck)) {
			if (aimCheck.collider.CompareTag ("EnemyTank") || aimCheck.collider.CompareTag ("SAM")) {
				if (aimCheck.collider.GetComponentInChildren<HealthController> ().health - rocketController.damage <= 0f) {
					print (aimCheck.collider.name);
					Debug.Log("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
				}
			}
		}
		rocketController.fire();
    }

    public void fireGunBullets()
    {
        if (gameObject.CompareTag("PlayerTank"))
        {
            FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.GunFire);
        }
        RaycastHit aimCheck;
        Vector3 fwd = new Vector3(0.0f, 0.0f, 100.0f);
        fwd = gunController.transform.TransformDirection(fwd);
        Debug.DrawLine(gunController.transform.position, fwd * 1000);
        gunController.fire();
	}

    public void setIdle()
    {
        // With maxSpeed 0 the speed test in CalculateEngineForces never passes, so the wheels stay
        // braked.
        maxSpeed = 0;
    }

    public void ResumeMovement()
    {
        // Restores a fixed 40, not any value set in the inspector.
        maxSpeed = 40;
    }


    void OnEnable()
    {

		if (GetCNJoyStick () != null) {
			// OnDisable removes these same handlers, keeping one subscription per enable.
			GetCNJoyStick ().JoystickMovedEvent += HandleJoystickMovedEvent;
			GetCNJoyStick ().FingerLiftedEvent += HandleFingerLiftedEvent;
		}

	}

	public void EnablejoyStickEvents(bool enable)
	{
		if (GetCNJoyStick () != null) {
            if (enable) {
				GetCNJoyStick ().JoystickMovedEvent += HandleJoystickMovedEvent;
				GetCNJoyStick ().FingerLiftedEvent += HandleFingerLiftedEvent;
			} else {
				GetCNJoyStick ().JoystickMovedEvent -= HandleJoystickMovedEvent;
				GetCNJoyStick ().FingerLiftedEvent -= HandleFingerLiftedEvent;
			}
		}
	}

    private void HandleFingerLiftedEvent()
    {
        // Zeroing forwardRatio makes the next physics step brake instead of drive.
        forwardRatio = 0;
        sidewaysRatio = 0;
        DragVector = zero;
        lastVal = 0f;
    }

    void OnDisable()
	{
		if (GetCNJoyStick () != null) {
			GetCNJoyStick ().JoystickMovedEvent -= HandleJoystickMovedEvent;
			GetCNJoyStick ().FingerLiftedEvent -= HandleFingerLiftedEvent;
		}
	}

	private void HandleJoystickMovedEvent (Vector3 relativeVector) {
        DragVector = relativeVector;
        // Only the y axis drives; x is kept in DragVector alone.
        forwardRatio = relativeVector.y;
	}

    void Update()
    {
        LocalUpdate();
    }

    void AutoFlip()
    {
        // Checks the front, middle and back wheel on each side; a single grounded wheel resets the
        // timer.
        if ( !leftWheels[0].isGrounded 
          && !leftMiddle.isGrounded 
          && !leftWheels[leftWheels.Length-1].isGrounded
          && !rightWheels[0].isGrounded
          && !rightMiddle.isGrounded
          && !rightWheels[rightWheels.Length-1].isGrounded
        )
        {
            no_Wheel_Time += Time.deltaTime;
            if (no_Wheel_Time >= NO_WHEEL_LIMIT)
            {
                // Lifts the tank 1 unit and clears pitch and roll, keeping only its heading.
                transform.Translate(0f, 1f, 0f,Space.World);
                transform.rotation = Quaternion.Euler(0f,transform.rotation.eulerAngles.y,0f);
                no_Wheel_Time = 0f;
            }
        }
        else
        {
            no_Wheel_Time = 0f;
        }
      
    }
    float no_Wheel_Time;
    public Transform Body;
    /// <summary>
    /// Starting at 1 makes the first frame reset it to 0, so the next frame picks a sway target;
    /// after that a new target comes about every second the right middle wheel turns.
    /// </summary>
    float timer = 1;
    Vector2 rot = Vector2.one;
    void FixedUpdate()
    {
        LocalFixedUpdate();
    }
    public float factor = 1;
    public float FollowTurretfact = 2;
    public float ForwardRatioOnFollow = 0.4f;
    public void LocalUpdate()
    {
        // The sway and turret-follow logic is skipped while a Tank3DGamePlayTutorial exists in the
        // scene.
        if (FindObjectOfType<Tank3DGamePlayTutorial>() == null)
        {
            if (timer == 0) {
                // Sway target of up to 5 degrees, used as pitch and roll.
                rot = UnityEngine.Random.insideUnitCircle * 5;
            }

            if (rightMiddle.rpm >= 1 || rightMiddle.rpm <= -1) {
                Body.rotation = Quaternion.Lerp(Body.rotation , Quaternion.Euler(rot.x, Body.rotation.eulerAngles.y, rot.y), Time.deltaTime);
                timer += Time.deltaTime;
            }
            
            if (timer >= 1)
            {
                timer = 0;
            }

            // Above this threshold, 0.4 by default, the hull eases toward the turret's yaw at a
            // rate set by FollowTurretfact. The turret's world rotation is then set again so it
            // holds its heading.
            if (forwardRatio > ForwardRatioOnFollow)
            {
                // The factor set here is overwritten in LocalFixedUpdate before
                // CalculateEngineForces reads it.
                factor = 0;
                TurretRotation = this.Turret.transform.rotation.eulerAngles.y;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, TurretRotation, transform.rotation.eulerAngles.z)), Time.deltaTime * FollowTurretfact);
                this.Turret.transform.rotation = Quaternion.Euler(new Vector3(this.Turret.transform.rotation.eulerAngles.x, TurretRotation, this.Turret.transform.rotation.eulerAngles.z));
            }

            else
            {
                factor = 1;
            }

        }

        // In the editor, keys override joystick input every frame, and releasing them zeroes
        // forwardRatio.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {

			if (Input.GetKey (KeyCode.W)) {
				forwardRatio = 1.0f;
			} else if (Input.GetKey (KeyCode.S)) {
				forwardRatio = -1.0f;
			} else {
				forwardRatio = 0f;
			}

			// Check for sideway input 
			if (Input.GetKey (KeyCode.A)) {
				sidewaysRatio = -1.0f;
			} else if (Input.GetKey (KeyCode.D)) {
				sidewaysRatio = 1.0f;
			} else {
				sidewaysRatio = 0.0f;
			}
		}

        PlayTankMoveSound();

        // Scrolls the track texture with wheel rpm; for example, rpm 100, chainBias 0.1 and 0.02 s
        // move the offset by -0.2.
        currentOffsetYLeft += -leftMiddle.rpm * Time.deltaTime * chainBias;
        if(leftChain != null)
        {
            leftChain.material.mainTextureOffset = new Vector2(currentOffsetYLeft, 0);
        }
        
        currentOffsetYRight += -rightMiddle.rpm * Time.deltaTime * chainBias;
        if(rightChain !=null)
        {
            rightChain.material.mainTextureOffset = new Vector2(currentOffsetYRight, 0);
        }
        AutoFlip();
    }

    /*
     * Player tank movement sound
     */
    void PlayTankMoveSound()
    {
        // Starts only for the player-controlled tank with nonzero input, and only if the source is
        // not already playing.
        if (IsPlayerControlTank && forwardRatio != 0 && getTankAudioSrc() != null && !getTankAudioSrc().isPlaying)
        {
            getTankAudioSrc().Play();
        }
    }


    /*
    * Player tank sound source
    */
    AudioSource getTankAudioSrc()
    {
        return GetComponent<AudioSource>();
    }
    void LocalFixedUpdate()
    {
        // A 0.3 dead zone: inside it factor is 0, so torque is 0, yet forwardRatio 0.2 still skips
        // the brakes and the tank coasts.
        if (forwardRatio > 0.3f || forwardRatio < -0.3f)
        {
           factor = 1;
            foreach (GameObject tire in rightTires)
            {
                tire.transform.Rotate(rightMiddle.rpm * tireDispTorque * Time.deltaTime, 0, 0);
            }

            foreach (GameObject tire in leftTires)
            {
                tire.transform.Rotate(leftMiddle.rpm * tireDispTorque * Time.deltaTime, 0, 0);
            }
        }
        else
        {
            factor = 0;
        }
        
        /* ******************** GET FORCE ON TRACK FROM TORQUE ************************/
        CalculateEngineForces();
    }

    private void CalculateEngineForces()
    {
        float torque = 0.0f;

        // Forward speed along the tank's own z axis, negative when reversing.
        float vel = transform.InverseTransformDirection(body.velocity).z;

			// For example, curve value 0.5, forwardRatio 1, wheelTorque 200 and factor 1 give a
			// motor torque of 100.
			torque = curve.Evaluate(Mathf.Abs(vel)) * forwardRatio * wheelTorque * factor;


        // Brakes with the full wheelTorque, the motor off, when there is no input or the speed
        // limit has been reached.
        if (forwardRatio != 0 && Mathf.Abs(vel) < maxSpeed)
        {
            foreach (WheelCollider wheel in leftWheels)
            {
                wheel.brakeTorque = 0;
                wheel.motorTorque = torque;
            }
            foreach (WheelCollider wheel in rightWheels)
            {
                wheel.brakeTorque = 0;
                wheel.motorTorque = torque;
            }
        }
        else
        {
            foreach (WheelCollider wheel in leftWheels)
            {
                wheel.brakeTorque = wheelTorque;
                wheel.motorTorque = 0;
            }
            foreach (WheelCollider wheel in rightWheels)
            {
                wheel.brakeTorque = wheelTorque;
                wheel.motorTorque = 0;
            }
        }
    }

    public void FireRocket(RocketController controller, Transform player)
    {
        controller.fire(player);
    }

    public void FireCannon()
    {
        fireGunBullets();
    }

    // The main gun: a shell from the battle muzzle with this tank's rocket damage.
    public void Fire()
    {
        // GetFireRange(0) falls to the else branch: 400 × 6 = 2400.
        GetComponentInChildren<UTB_RocketController>().FireBulletsNew(rocketController.damage, GetFireRange(0));
    }

    /// <summary>
    /// Scales a base of 400 by rangevalue when it is positive, so 1.5 gives 600; zero or a negative
    /// value uses 6 instead.
    /// </summary>
    private float GetFireRange(float rangevalue)
    {
        float ret = 400.0f;

        if (rangevalue > 0)
        {
            ret *= rangevalue;
        }
        else
        {
            ret *= 6;
        }
        return ret;
    }

    public bool IsPlayerControlledTank()
    {
        return this.IsPlayerControlTank;
    }

    // Only the controlled tank follows the joystick, its turret stick too (enabled again, it finds the
    // joystick that shows once the battle starts).
    public void SetPlayerControlledTank(bool status)
    {
        ReSetPlayerControlledTank(status);
        // C# event removal drops one copy of the handler, so removing before adding keeps the
        // single subscription from OnEnable from doubling; false leaves none.
        EnablejoyStickEvents(false);
        EnableTouchCameraController(false);
        if (status)
        {
            EnablejoyStickEvents(true);
            EnableTouchCameraController(true);
        }
    }

    // Sent by HealthController when this tank's health runs out.
    void HealthControllerDeathHook()
    {
        // Set before the battle controller's check, so that check runs with this tank already
        // flagged.
        Isdestoryed = true;
        if (FindObjectOfType<UTB_BattleBaseController>() != null)
        {
            FindObjectOfType<UTB_BattleBaseController>().CheckForAllUserItemDestroyed();
        }
    }
    void OneTankAimControll(bool status)
    {
    }
    public void ReSetPlayerControlledTank(bool status)
    {
        this.IsPlayerControlTank = status;
    }

    public CNJoystick GetCNJoyStick()
    {
        if (joystick == null)
        {
            // FindObjectOfType skips inactive objects, so this stays null and the search repeats
            // until the joystick is active; after that the result is cached.
            joystick = FindObjectOfType<CNJoystick>();
        }
        return joystick;
    }

    public void OnItemPlaced(UTB_OpponentItemInfoBO info)
    {
        IsOpponentTank = true;
        EnableTouchCameraController(false);
        if (GetComponent<UTB_OpponentItemController>() != null)
        {
            GetComponent<UTB_OpponentItemController>().enabled = true;
            GetComponent<UTB_OpponentItemController>().SetItemInfo(info);
            GetComponent<UTB_OpponentItemController>().EnableHealthBar();
            GetComponent<UTB_OpponentItemController>().EnableActiveBehaviour(false);
        }
        OneTankAimControll(false);
        // A kinematic body is no longer moved by physics, and the new tag takes the tank out of
        // searches for the PlayerTank or EnemyTank tags.
        GetComponent<Rigidbody>().isKinematic = true;
        gameObject.tag = "BattleEnemyTank";
    }

    public void EnableTouchCameraController(bool enable)
    {
        if (EnableTankStrikeControlz)
        {
            // Only tanks with EnableTankStrikeControlz touch the SingleJoyStickController, which
            // must then be present.
            GetComponent<SingleJoyStickController>().enabled = enable;
        }
    }


}
