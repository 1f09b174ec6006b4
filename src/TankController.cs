/*
 * Drives a six-wheeled tracked tank. Movement methods only set speedLeft and speedRight.
 * FixedUpdate feeds those values to the three WheelColliders per side as motor torque, animates
 * chains and tires from the middle wheels' rpm, and sets the backward flag that moveLeft and
 * moveRight read. Update rights a player tank that stays airborne.
 */
using UnityEngine;
using System.Collections;

public class TankController : MonoBehaviour {

	private float currentOffsetYRight 	= 0f;
	private float currentOffsetYLeft 	= 0f;

	private float speedLeft;
	private float speedRight;

	private bool backward 	= false;
	public float forwardTorque 		= 50f;
	private float backwardTorque 	= 40f;
	private const float steerTorque 	= 1.2f;
	private const float steerBiasHigh 	= 1.05f;
	private const float steerBiasLow 	= 1f;
	private const float tireDispTorque 	= 10f;
	public float chainBias 			= 0.1f;
	private const float turretTorque 	= 0.2f;
	private const float speedMax 		= 70f;
	private const float NO_WHEEL_LIMIT 	= 5;
	private float timer 			= 1f;

	public WheelCollider leftFront;
	public WheelCollider leftMiddle;
	public WheelCollider leftBack;
	public WheelCollider rightFront;
	public WheelCollider rightMiddle;
	public WheelCollider rightBack;

	public GameObject rightChain;
	public GameObject leftChain;

	public GameObject[] rightTires;
	public GameObject[] leftTires;
	
	public GameObject TankTurret;
	public RocketController rocketController;
	public GunController gunController;

	private Vector2 rot = Vector2.one;
	private Vector3 locPosOld;
	
	private float oldSpeed;

	public bool IsBattleTank = false;
	private float no_Wheel_Time;
	private Transform Body;

	void Start () {
		locPosOld = transform.localPosition;
		// Overrides the 40 initializer: with forwardTorque 50, reverse torque becomes about 33.3.
		backwardTorque = forwardTorque * 2f/3f;
		
		speedLeft 	= 0f;
		speedRight 	= 0f;
		backward	= false;

		currentOffsetYRight	= 0f;
		currentOffsetYLeft	= 0f;
		// Unless the rocket opts out, its damage is copied from this tank's HealthController, so
		// that component must exist.
		if (!rocketController.OverrideDamage) {
			rocketController.damage = gameObject.GetComponent<HealthController> ().damage;
		}

		Body = this.transform.FindChild ("Body");
	}

	/// <summary>
	/// The zeroed values reach the wheels on the next FixedUpdate; no brake torque is applied here.
	/// </summary>
	public void setIdle(){

		speedLeft = 0;
		speedRight = 0;

	}

	/// <summary>
	/// Steers the hull toward the turret heading: hullYaw becomes the hull minus turret angle folded
	/// into -180..180, and turretYaw is always zero.
	/// </summary>
	public void followTurret () {
		float hullYaw=(transform.rotation.eulerAngles.y+360f)%360;
		float turretYaw=(TankTurret.transform.rotation.eulerAngles.y+360f)%360;
		hullYaw-=turretYaw;
		turretYaw-=turretYaw;
		if (hullYaw<-180) hullYaw+=360;
		if (hullYaw>180) hullYaw-=360;
		// NO_WHEEL_LIMIT doubles as a 5 degree dead band. Example: hull 350 and turret 10 give
		// hullYaw -20, which is outside the band and negative, so the left track drives and the
		// right reverses.
		if (turretYaw + NO_WHEEL_LIMIT > Mathf.Abs (hullYaw)) {
			moveForward ();

		} else if (hullYaw > turretYaw) {
			// With forwardTorque 50: left -60, right 50 × 1.2 × 1.05 × 1.1 ≈ 69.3.
			speedLeft = -forwardTorque * steerTorque * steerBiasLow;
			speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f;

		} else if (hullYaw < turretYaw) {
			speedLeft = forwardTorque * steerTorque * steerBiasHigh;
			speedRight = -forwardTorque * steerTorque * steerBiasLow;

		}
	}

	public void moveForward()
	{
		speedLeft 	= forwardTorque;
		speedRight 	= forwardTorque;
	}

	public void moveBackward()
	{
		speedLeft 	= -backwardTorque;
		speedRight 	= -backwardTorque;
	}

	public void moveLeft()
	{
		// FixedUpdate sets backward when both middle wheels spin below -2 rpm; the signs then swap
		// so steering mirrors while reversing.
		if(!backward){
			speedLeft 	= -forwardTorque * steerTorque * steerBiasLow;
			speedRight 	=  forwardTorque * steerTorque * steerBiasHigh  * 1.1f;
		} else {
			speedLeft 	= forwardTorque * steerTorque * steerBiasLow;
			speedRight 	= -forwardTorque * steerTorque * steerBiasHigh * 1.1f;
		}
	}
	
	public void moveRight()
	{
		if(!backward){
			speedLeft 	= forwardTorque * steerTorque * steerBiasHigh;
			speedRight 	= -forwardTorque * steerTorque * steerBiasLow;
		} else {
			speedLeft 	= -forwardTorque * steerTorque * steerBiasHigh;
			speedRight 	= forwardTorque * steerTorque * steerBiasLow;
		}
	}

	public void turnTurretLeft()
	{
		TankTurret.transform.Rotate(new Vector3(0f, -turretTorque, 0f));
	}
	
	public void turnTurretRight()
	{
		TankTurret.transform.Rotate(new Vector3(0f, turretTorque, 0f));
	}

	public void fireRocket()
	{
		if (gameObject.CompareTag("PlayerTank") && FindObjectOfType<Tank3DSoundManager>() != null)
		{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
		}
		RaycastHit hit;
		// The launcher's local z axis scaled to 100, used for both the debug line and the killshot
		// ray.
		Vector3 fwd = new Vector3 (0.0f, 0, 100f);
		fwd = rocketController.transform.TransformDirection (fwd);
		Debug.DrawLine(rocketController.transform.position, fwd * 1000);
			// With one enemy left, a ray along the launcher checks whether this shot would bring
			// an EnemyTank or SAM to zero health and only logs it; the rocket fires below either
			// way.
			if(FindObjectOfType<Tank3DLevelController>() != null && FindObjectOfType<Tank3DLevelController>().RemainingEnemies() == 1){ //do a killshot
			if(Physics.Raycast(rocketController.transform.position, fwd, out hit)){
				if(hit.collider.CompareTag("EnemyTank") || hit.collider.CompareTag("SAM"))
				{
					if(hit.collider.GetComponentInChildren<HealthController>().health-rocketController.damage <= 0.0f){
						print(hit.collider.name);
						Debug.Log ("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
					}
				}
			}
		}
		rocketController.fire();
	}

	public void fireGunBullets()
	{
		
		if (gameObject.CompareTag("PlayerTank") && FindObjectOfType<Tank3DSoundManager>() != null)
		{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.GunFire);
		}
		RaycastHit hit;
		Vector3 fwd = new Vector3 (0.0f, 0, 100f);
		fwd = gunController.transform.TransformDirection (fwd);
		Debug.DrawLine(gunController.transform.position, fwd * 1000);
		gunController.fire();
	}

	IEnumerator KillShot(){
		return null;

	}

	public void FireRocket(RocketController controller, Transform player)
	{
		// Fires the given controller toward player instead of this tank's own rocketController.
		controller.fire(player);
	}
	
	public void FireCannon()
	{
		rocketController.fireBullets();
	}

	void Update () {

		if (CompareTag ("PlayerTank")) {
			if (leftFront.isGrounded || leftMiddle.isGrounded || leftBack.isGrounded || 
				rightFront.isGrounded || rightMiddle.isGrounded || rightBack.isGrounded) {
				no_Wheel_Time = 0;
			} else {

				no_Wheel_Time += Time.deltaTime;
				// Example: after 5 seconds with all six wheels off the ground, the tank moves 1
				// unit up in world space and keeps only its yaw.
				if (no_Wheel_Time >= NO_WHEEL_LIMIT) {
					transform.Translate(0,1,0,Space.World);
					transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
					no_Wheel_Time = 0;
				}
			}
		}
	}

	void FixedUpdate () {

		// Above 70 rpm on either middle wheel both torques halve. The halving repeats each step
		// until an input method sets new values: 50 becomes 25, then 12.5.
		if (Mathf.Abs (rightMiddle.rpm) > speedMax || Mathf.Abs (leftMiddle.rpm) > speedMax) {
			speedLeft 	= speedLeft/2;
			speedRight 	= speedRight/2;
		}

		//MOVE WHEELS
		leftFront.motorTorque	= speedLeft;
		leftMiddle.motorTorque	= speedLeft;
		leftBack.motorTorque	= speedLeft;
		rightFront.motorTorque	= speedRight;
		rightMiddle.motorTorque	= speedRight;
		rightBack.motorTorque	= speedRight;
		
		// MOVE CHAINS
    	currentOffsetYLeft 		+= (- leftMiddle.rpm 	* Time.deltaTime) * chainBias;
		if (leftChain != null) {
			leftChain.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0,currentOffsetYLeft);
		}
		currentOffsetYRight 	+= (- rightMiddle.rpm 	* Time.deltaTime) * chainBias;
		if (rightChain != null) {
			rightChain.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0,currentOffsetYRight);
		}

		// MOVE TIRES
		foreach (GameObject tire in rightTires) {
			// Each tire on a side follows that side's middle wheel rpm.
			tire.transform.Rotate(rightMiddle.rpm * tireDispTorque * Time.deltaTime, 0, 0);
		}
		foreach (GameObject tire in leftTires) {
			tire.transform.Rotate (leftMiddle.rpm * tireDispTorque * Time.deltaTime, 0, 0);
		}

		// DIRECTION SIGNALS
		backward = false;

		// Both middle wheels must be below -2 rpm, so a tank pivoting in place, with its sides
		// turning opposite ways, never counts as backward.
		if (rightMiddle.rpm < -2 && leftMiddle.rpm < -2) {
			backward = true;
		}

		// DOWNFORCE
		GetComponent<Rigidbody>().AddForce(transform.up * -100 * Time.deltaTime);
	}

}
