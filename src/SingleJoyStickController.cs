/*
 * Turns a turret from an on-screen joystick. Joystick events store the latest drag in DragVector.
 * Each Update masks that drag with the tutorial's halt flags, turns the turret by its horizontal
 * part, plays or stops the move sound by its vertical part, then clears it. turretY holds the
 * turret's world yaw and is reapplied every frame.
 */
using UnityEngine;
using System;

public class SingleJoyStickController : MonoBehaviour 
{ 
    public CNJoystick joystick;
    public static Action<float> OnTurnTurretLeft;
    public static Action<float> OnTurnTurretRight;
    public UTB_TankController Tank;
	public GameObject TankBody;
	/// <summary>
	/// Dead zone: a drag shorter than this leaves the turret at its stored heading.
	/// </summary>
	const float touchForce 		= 0.1f;
	const float touchX			= 60f;
	const float touchY			= 50f;
	public GameObject turret;
	const float turretTorque 	= 15f;
	/// <summary>
	/// World-space turret yaw in degrees, accumulated without wrapping.
	/// </summary>
	float turretY;

    private Vector3 DragVector;
    private float PreviousY;
    private float PreviousX;
	private float DirectionX; 
	private float DirectionY;
	private Tank3DSoundManager soundManager;
	private float lastVal;

	void OnFingerLifted()
	{
		DragVector = Vector3.zero;
		soundManager.Stop(Tank3DSoundManager.Sound.TankMove);
	}

    // The turret keeps the heading it has when the stick takes over (a tutorial may have turned it).
    void OnEnable()
    { 
        turretY = turret.transform.rotation.eulerAngles.y;
        // GetJoyStick looks the joystick up once if unassigned; with none in the scene no handlers
        // are attached and DragVector stays zero.
        if (GetJoyStick() != null)
        {
            GetJoyStick().JoystickMovedEvent += OnMove;
            GetJoyStick().FingerLiftedEvent += OnFingerLifted;
        }
    }

    void OnDisable()
    {
        if (GetJoyStick() != null)
        {
            GetJoyStick().JoystickMovedEvent -= OnMove;
            GetJoyStick().FingerLiftedEvent -= OnFingerLifted;
        }
        
    }

    void OnMove(Vector3 dragVector)
    {
        this.DragVector = dragVector;
    }

	void Start () {
		turretY = turret.transform.rotation.eulerAngles.y;
		soundManager = FindObjectOfType<Tank3DSoundManager> ();
	}

	void Update () 
    {
        // Tutorial flags zero parts of the drag before use: y for movement, x for rotation, or x
        // only when it points the blocked way.
        if (Tank3DGamePlayTutorial.HaltMovement)
        {
            DragVector = new Vector3(this.DragVector.x, 0, this.DragVector.z);
        }

        if (Tank3DGamePlayTutorial.HaltRotation)
        {
            DragVector = new Vector3(0, this.DragVector.y, this.DragVector.z);
        }
        
        if (Tank3DGamePlayTutorial.HaltLeftRotation && this.DragVector.x < 0)
        {
            this.DragVector = new Vector3(0, this.DragVector.y, this.DragVector.z);
        }

        if (Tank3DGamePlayTutorial.HaltRightRotation && this.DragVector.x > 0)
        {
            this.DragVector = new Vector3(0, this.DragVector.y, this.DragVector.z);
        }
        

		lastVal = DragVector.y;
		// Example: a drag of (0.05, 0.05, 0) has magnitude about 0.07, under 0.1, so the turret is
		// only re-posed at turretY.
		if (DragVector.magnitude < touchForce) 
		{
			// Take pitch and roll from the body with yaw from turretY, then zero the local pitch
			// and roll so the turret keeps only a yaw relative to its parent.
			turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x,turretY,TankBody.transform.rotation.eulerAngles.z);
			turret.transform.localEulerAngles = new Vector3(0,turret.transform.localRotation.eulerAngles.y,0);
		} 
		else 
		{
			if (DragVector.y > 0.3) { 
				turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x,turretY,TankBody.transform.rotation.eulerAngles.z);
				turret.transform.localEulerAngles = new Vector3(0,turret.transform.localRotation.eulerAngles.y,0); 
				soundManager.Play(Tank3DSoundManager.Sound.TankMove);
			}
			if (DragVector.y < -0.3) { 
				turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x,turretY,TankBody.transform.rotation.eulerAngles.z);
				turret.transform.localEulerAngles = new Vector3(0,turret.transform.localRotation.eulerAngles.y,0); 
				soundManager.Play(Tank3DSoundManager.Sound.TankMove);
			}
			if (DragVector.y < 0.3f && DragVector.y > -0.3f) {
				soundManager.Stop(Tank3DSoundManager.Sound.TankMove);
			}
					
			if (DragVector.x > 0) {
				// Example: x = 0.5 at 50 fps adds 0.5 × 15 × 0.02 = 0.15 degrees this frame.
				turretY += DragVector.x * turretTorque * Time.deltaTime;
				turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x,turretY,TankBody.transform.rotation.eulerAngles.z);
				turret.transform.localEulerAngles = new Vector3(0,turret.transform.localRotation.eulerAngles.y,0);   
			}
			if (DragVector.x < 0) {
				turretY += DragVector.x * turretTorque * Time.deltaTime;
				turret.transform.eulerAngles = new Vector3(TankBody.transform.rotation.eulerAngles.x,turretY,TankBody.transform.rotation.eulerAngles.z);
				turret.transform.localEulerAngles = new Vector3(0,turret.transform.localRotation.eulerAngles.y,0); 
			}
		} 

        // Cleared every frame, so the turret turns only while the joystick keeps raising move
        // events.
        DragVector = Vector3.zero; 
    }


	CNJoystick GetJoyStick() {
		
		if(joystick == null) {
            joystick = FindObjectOfType<CNJoystick>();   
		}
		return joystick;
	}
}
