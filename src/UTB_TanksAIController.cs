using UnityEngine;
using System.Collections;
using UnityEngine.AI;

/// <summary>
/// AI for a tank's trigger sphere: enemy tanks chase and shoot player tanks, non-player friendly
/// tanks pick a target by tag and fire at it.
/// </summary>
public class UTB_TanksAIController : MonoBehaviour {

	public GameObject TankObj;
	public GameObject Turret;
	public UTB_TankController TankController;

	public float reloadTime = 5f;
	public float FireRate = 5f;
	public float Range = 10f;
	public float Damage = 10f;
	public int AgentSpeed = 2;
	public GameObject FinalTarget;

	public GameObject TempTargetTower;
	public GameObject TempTargetTank;
	public GameObject TempTargetHQ;
	public GameObject TempTargetWall;

	private RocketController[] RocketControllers;
	private Vector3 defaultLocation;
	private bool canFire = true;
	public float TimeFromReload;
	private float lastTime;

	//Store Current Under Attack by Enemy Target... When In Attack Mode
	private GameObject CurrentUnderAttackTarger;
	// True while a turn of the turret runs; its end picks the next target itself.
	private bool isTurning;
	// Use this for initialization
	void Start () 
	{
	 Init ();
	}

	Collider[] GetArrayOfColliders(Vector3 center,float radius){

		Collider[] hitColliders = Physics.OverlapSphere (center, radius);
		if(hitColliders != null && hitColliders.Length > 0) 
		{
			string name = hitColliders [0].name;
		}
		return hitColliders;
	}
	//Initialize Variables
	public void Init()
	{        
		defaultLocation = TankObj.transform.position; 

		SetTankProperties ();
	}

    /// <summary>
    /// Move tank towards final target
    /// </summary>
    public void MoveToTarget() 
	{
		if(!TankController.IsMissionTank)
		{
			// Throws if no HQ-tagged object exists or it has no UTB_OpponentHQController in its
			// parents; once the HQ is destroyed the tank looks for other enemies instead.
			if(GetFinalTarget().GetComponentInParent<UTB_OpponentHQController>().IsDestoyed)
			{
				CheckAndFindOtherEnemies ();
			}
			else if(TankController.GetAgent().isActiveAndEnabled)
			{
				// SetDestination is only valid while the agent is enabled, so every path call here
				// is guarded by isActiveAndEnabled.
				TankController.GetAgent().SetDestination(GetFinalTarget ().transform.position);
			}
		}
	}

	/// <summary>
	/// A null target clears the agent's path so the tank stops instead of heading to a stale
	/// destination.
	/// </summary>
	void MoveToTarget(GameObject target){

		if (target != null)
		{                
			if (TankController.GetAgent ().isActiveAndEnabled) {
				TankController.GetAgent ().speed = 3;
				TankController.GetAgent ().SetDestination (target.transform.position);
			}
		}
		else
		{
			if (TankController.GetAgent ().isActiveAndEnabled) {
				TankController.GetAgent ().ResetPath ();
			}
		}
	}

    GameObject GetFinalTarget()
    {
        // Only non-enemy tanks fall back to the first HQ-tagged object; enemy tanks return
        // FinalTarget as assigned, which may be null.
        if(!TankController.IsEnemyTank)
        {
            if (FinalTarget == null)
                FinalTarget = GameObject.FindGameObjectWithTag("HQ");

            return FinalTarget;
        }
		return FinalTarget;
    }

    /// <summary>
    /// Set Tank Properties
    /// </summary>
    void SetTankProperties()
	{
		// Only an opponent's tank carries its item; a player's tank keeps the values it was given.
		UTB_OpponentItemController item = TankObj.GetComponent<UTB_OpponentItemController> ();
		if (item != null && item.GetItemInfo () != null) {
			AgentSpeed = (int)item.GetItemInfo ().move_speed;
			Range = item.GetItemInfo ().fire_range;
			SetTowerFireRange (Range);
		}
	}
	/// <summary>
	/// Move tank to its original position
	/// </summary>
	void MoveToDefaultLocation()
	{
		if (TankController.GetAgent ().isActiveAndEnabled) {
			TankController.GetAgent ().SetDestination (defaultLocation);
		}
	}

	void OnTriggerExit(Collider other) 
	{
		if (UTB_BattleBaseController.IS_BATTLE_START) {
			if (TankController.IsEnemyTank) {
				if (other.CompareTag ("PlayerTank")) {
					CurrentUnderAttackTarger = null;
					// When a player tank leaves the sphere, the chase is dropped and the tank
					// stops.
					MoveToTarget (null);
				}
			}  else if (!TankController.IsPlayerControlledTank () && !TankController.IsEnemyTank) {
				// Passing null as the value clears the temporary target slot matching the leaving
				// object's tag.
				SetEnemyTarget (other.gameObject, null);
			}
		}
	}   

    void OnTriggerEnter(Collider other) 
	{
		// Destroyed tanks ignore new arrivals so they do not start turret tweens.
		if (UTB_BattleBaseController.IS_BATTLE_START && !TankController.IsDestoyed)
        {
			OnTriggerEnterLocal (other);
        }
    }

    void OnTriggerEnterLocal(Collider other)
    {
        if (TankController.IsEnemyTank)
        {
            if (other.CompareTag("PlayerTank"))
            {
                EnemyTankAIHandler(other.gameObject);
            }
        }
		//Handle Tank, Tower, Wall
        else if (!TankController.IsPlayerControlledTank() && !TankController.IsEnemyTank)
        {
            // Friendly AI tanks register whatever entered under its tag; untagged objects still
            // trigger StopAndFireTowardTarget.
            SetEnemyTarget(other.gameObject, other.gameObject);
        }
    }

    /// <summary>
    /// Handle and monitor all player tank movements & AI logic
    /// </summary>
    /// <param name="other">Player Tank</param>
	public void EnemyTankAIHandler(GameObject other)
	{
		// Throws if the entering object has no UTB_TankController.
		if (!other.GetComponent<UTB_TankController> ().IsDestoyed) {
			MoveTurretAndFire (other);
			CurrentUnderAttackTarger = other;
			MoveToTarget (other);
		
		}

	}

    /// <summary>
    /// Set enemy target based on Tags. It checks for Tanks, Towers, HQ and Walls
    /// </summary>
    /// <param name="other"></param>
    void SetEnemyTarget(GameObject other, GameObject value)
    {
		// Only one slot changes per call; the others keep their earlier targets until an exit
		// clears them.
		if (other.CompareTag ("BattleEnemyTank")) {
			SetTempTargetTank (value);
		} else if (other.CompareTag ("units")) {
			SetTempTargetTower (value);
		} else if (other.CompareTag ("HQ")) {
			SetTempTargetHQ (value);
		} else if (other.CompareTag ("Wall")) {
			TempTargetWall = value;
		}
		StopAndFireTowardTarget ();
	}
    /// <summary>
    /// Stop tank and start firing towards target one by one
    /// </summary>
    public void StopAndFireTowardTarget()
    {
        // Priority order: tank, then tower, then HQ, then wall; the first live target wins, and
        // with none the agent's speed is restored.
        if (TankController.GetAgent() && TankController.GetAgent().isActiveAndEnabled)
        {
			// A destroyed tank stays in its slot, so this check skips it rather than emptying it.
			if (GetTempTargetTank() != null && !GetTempTargetTank().GetComponent<UTB_TankController>().IsDestoyed)
            {
				MoveTurretAndFire(GetTempTargetTank());
				
            }
			else if (GetTempTargetTower() != null && !GetTempTargetTower().GetComponentInParent<UTB_OpponentItemController>().isDestroyed)
            {
				MoveTurretAndFire(GetTempTargetTower());
            }
			else if (GetTempTargetHQ() != null && !GetTempTargetHQ().GetComponentInParent<UTB_OpponentHQController>().IsDestoyed)
            {
				MoveTurretAndFire(GetTempTargetHQ());
            }
            else if (TempTargetWall != null)
            {
                MoveTurretAndFire(TempTargetWall);
            }
            else
            {
                // No target left, so the agent resumes normal speed.
                TankController.GetAgent().speed = AgentSpeed;
            }
        }
    }
    /// <summary>
    /// Check player for other Remaining Tanks
    /// </summary>
    void CheckAndFindOtherEnemies()
    {
		// GetTargetFromRemainingEnemies runs a tag search on each call, twice here.
		if (GetTargetFromRemainingEnemies () != null) {
			if (TankController.GetAgent ().isActiveAndEnabled) {
				TankController.GetAgent ().SetDestination (GetTargetFromRemainingEnemies ().transform.position);
				TankController.GetAgent ().speed = AgentSpeed;
			}
		} else {
			MoveToDefaultLocation ();
		}
    }

    /// <summary>
    /// Move Turret and Fire on the specified target
    /// </summary>
	/// <param name="other">Other Tank Object.</param>
	void MoveTurretAndFire(GameObject other) 
	{
			MoveTurret (other);
	}

	private void Fire()
	{
		// canFire gates shots; it is cleared before the coroutine starts so repeated calls within
		// FireRate seconds do nothing.
		if (canFire) 
		{
			canFire = false;
			StartCoroutine(SetCanFire());
			TankController.Fire();			
		}
	}

    /// <summary>
    /// IEnumerator to set the fire delay. It checks with the FireRate after which it set can fire to true.
    /// </summary>
    /// <returns></returns>
	private IEnumerator SetCanFire()
	{
		
		// The loop runs once per shot: wait FireRate seconds, then reopen fire.
		while(!canFire)
		{
			yield return new WaitForSeconds(FireRate);
			canFire = true;
		}
		
	}
    /// <summary>
    /// Check if rocket and Move Turret to the target and fire if its on the range
    /// </summary>
    /// <param name="other"></param>
    void MoveTurret(GameObject other)
	{
		
		if (other != null && Turret != null && !isTurning) {

			isTurning = true;
			float time = 2;
			// Only yaw is kept, so the turret turns flat even when the target is higher or lower.
			Quaternion targetRotation = Quaternion.LookRotation(other.gameObject.transform.position - Turret.transform.position);
			targetRotation = Quaternion.Euler (0, targetRotation.eulerAngles.y, 0);
			// Each finished one-second turn fires and starts another turn, so aiming repeats until
			// no live target remains or this tank is destroyed or driven by the player. A call during
			// a turn starts none: the turn's end aims at the target chosen by then.
			LeanTween.rotate(Turret.gameObject, targetRotation.eulerAngles,1f).setOnComplete( (object obj) => 
				{
					isTurning = false;
					if(TankController.IsDestoyed || TankController.IsPlayerControlledTank())
						return;
					Fire();
					if(CurrentUnderAttackTarger != null && !CurrentUnderAttackTarger.GetComponent<UTB_TankController>().IsDestoyed)
						MoveTurret(CurrentUnderAttackTarger);
					else
						StopAndFireTowardTarget();
					
				} );
		}

	}

	/// <summary>
	/// Clamps the angle.
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="angle">Angle.</param>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Max.</param>
	public static float ClampAngle(float angle, float min, float max) 
	{
		// Wraps one turn only: -400 becomes -40, but -800 stays below -360 before clamping.
		if (angle < -360)
			angle += 360;

		if (angle > 360)
			angle -= 360;

		return Mathf.Clamp(angle, min, max);
	}

    /// <summary>
    /// Set tank fire range
    /// </summary>
    /// <param name="range"></param>
	void SetTowerFireRange(float range)
	{

		// The collider radius is twice the range; a range of 0 falls back to a radius of 15.
		GetComponent<SphereCollider>().radius = range*2;

		if (range == 0)
			GetComponent<SphereCollider>().radius = 15;

	}
    /// <summary>
    /// Get target tower
    /// </summary>
    /// <returns></returns>
	GameObject GetTempTargetTower()
	{
		return TempTargetTower;
	}

    /// <summary>
    /// Set temporary target to target tower
    /// </summary>
    /// <param name="target"></param>
	void SetTempTargetTower(GameObject target)
	{
		TempTargetTower = target;
	}

    /// <summary>
    /// Get target tank
    /// </summary>
    /// <returns></returns>
	public GameObject GetTempTargetTank()
	{
		return TempTargetTank;
	}
    /// <summary>
    /// Set temporary target to target tank
    /// </summary>
    /// <param name="target"></param>
	public void SetTempTargetTank(GameObject target)
	{
		TempTargetTank = target;
	}

    /// <summary>
    /// Get target HQ
    /// </summary>
    /// <returns></returns>
	GameObject GetTempTargetHQ()
	{
		return TempTargetHQ;
	}

    /// <summary>
    /// Set target to temporary HQ
    /// </summary>
    /// <param name="target"></param>
	void SetTempTargetHQ(GameObject target)
	{
		TempTargetHQ = target;
	}

    /// <summary>
    /// Get target from remaining enemies and return first tank
    /// </summary>
    /// <returns></returns>
    GameObject GetTargetFromRemainingEnemies()
    {
        // Takes whichever EnemyTank-tagged object the search returns first, not the nearest;
        // towers ("units") are tried only when no such tank exists.
        GameObject[] enemyTanks = GameObject.FindGameObjectsWithTag("EnemyTank");
        if(enemyTanks != null && enemyTanks.Length > 0)
        {
            return enemyTanks[0];
        }

        GameObject[] towers = GameObject.FindGameObjectsWithTag("units");
        if (towers != null && towers.Length > 0)
        {
            return towers[0];
        }
        return null;
    }

	void PreWRK(Collider other)
	{
		if (other.CompareTag ("HQ")) 
		{
			if (!other.gameObject.GetComponentInParent<UTB_OpponentHQController>().IsDestoyed) 
			{
				MoveTurretAndFire (other.gameObject);
			} else {
				TankController.GetAgent().speed = AgentSpeed;
				// Disabling the collider of a destroyed target stops it from triggering this tank
				// again.
				other.enabled = false;
			}
		} else if(other.CompareTag ("BattleEnemyTank"))
		{
			if (!other.gameObject.GetComponent<UTB_TankController>().IsDestoyed) 
			{
				MoveTurretAndFire (other.gameObject);
			} 
			else 
			{
				TankController.GetAgent().speed = AgentSpeed;
				other.enabled = false;
			}
		}
		else if (other.CompareTag ("units")) 
		{
			if (!other.gameObject.GetComponentInParent<UTB_OpponentItemController>().isDestroyed) {
				MoveTurretAndFire (other.gameObject);
			} else {
				TankController.GetAgent().speed = AgentSpeed;
				other.enabled = false;
			}
		} else if(other.CompareTag("Wall"))
        {
            MoveTurretAndFire(other.gameObject);
		}
		else {
			TankController.GetAgent().speed = AgentSpeed;
		}
	}
}
