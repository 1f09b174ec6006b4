/*
 * Tracks hit points for a player tank, enemy tank or SAM turret and runs a staged death sequence
 * once they run out. getHitWithDamage subtracts damage, refreshes the sliders, plays sounds and
 * branches on the object's tag to count mission targets, check base clearance and summon helpers.
 * When health reaches zero it spawns an explosion and schedules DelayedDestroy 0.2 seconds later.
 * DelayedDestroy pays rewards, fires onDeath, strips AI and navigation, darkens materials,
 * silences effects or SAM parts and launches the gun and turret as loose bodies. It then starts
 * DestroyAfterTime, which later removes the object or leaves the wreck behind.
 */
using UnityEngine;
using System.Collections;

public class HealthController : MonoBehaviour
{
	public 	float 			damage 				= 10.0f;

	private Camera		 	MainCameraObject;
	public  AudioClip 		ac;
	public  GameObject 		HealthBarSlider;
	public  GameObject 		explosionParticle;

	public  float 			health 				= 100.0f; 
	/// <summary>
	/// Captured from the starting health in Start and used as the divisor for the slider fraction.
	/// </summary>
	private float 			totalHealth;
	public  float 			TotalHealth 		{get{return totalHealth;}}
	public  FillerBar 		healthBar;
	public	int				killCashValue		= 700;
	public	int				killGoldValue;

	/// <summary>
	/// Starts as an empty lambda so it can be invoked without a null check; listeners attach with
	/// +=.
	/// </summary>
	public 	System.Action	onDeath				= () => {};
	/// <summary>
	/// Seconds DestroyAfterTime waits after DelayedDestroy before deciding whether to remove the
	/// object.
	/// </summary>
	private float		 	TimeToReclaim 		= 5;

	public	Renderer[]		toBlackenOnDeath;
	public	Color			deadColor;

	public	GameObject[]	ObjectsToDisable;
	public	GameObject		gun;
	public	GameObject		turret;
	public	Vector3			forceVectorGun;
	public	Vector3			forceVectorTurret;

	private static System.Action aip;

	void	Start () 
	{
		// Cached for Update, which projects this object's position into screen space to place its
		// floating bar.
		MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();

		totalHealth 	 = health;
	}

	void	Update () 
	{
		// Only enemy tanks and SAMs carry a bar that follows them on screen.
		if (this.gameObject.CompareTag("EnemyTank") || this.gameObject.CompareTag ("SAM")) 
		{
			Vector3 WorldToScreenPosition = MainCameraObject.WorldToScreenPoint (this.gameObject.transform.position);

			if (HealthBarSlider != null) 
			{
				// Places the slider 20 pixels left of the projected point and Screen.height / 40
				// above it, using integer division; at a height of 1080 that is 27 pixels.
				HealthBarSlider.transform.localPosition = new Vector3 (WorldToScreenPosition.x - 20, WorldToScreenPosition.y + Screen.height / 40, 0);
			}
		}
	}
	/// <summary>
	/// Damage is applied immediately. Death handling happens only on the hit that takes health from
	/// above zero to zero or below.
	/// </summary>
	public void getHitWithDamage (float damage)
	{
		// 맞은 적 체력이 0이하일경우 리턴
		if (health <= 0) 
			return;

		// Health may go negative here. The guard above means any later hits are ignored, so the
		// death branches run once.
		health -= damage;

		// 플레이어가 아닌 경우 체력바 반영
		if (!this.gameObject.CompareTag ("PlayerTank") && HealthBarSlider != null) 
		{
			// For example, 35 health left of 100 total gives a slider value of 0.35.
			HealthBarSlider.GetComponent<UISlider> ().value = (health) / totalHealth;
		}

		// Stop Attacking Sound
		Tank3DSoundManager soundManager = FindObjectOfType<Tank3DSoundManager>();
		if( this.gameObject.CompareTag( "PlayerTank" ) && soundManager != null )
		{
			// A player who is hit has the tank fire sound cut off before the hit explosion plays.
			soundManager.Stop( Tank3DSoundManager.Sound.TankFire );
		}

		// Play Hit Sound
		if( soundManager != null )
			soundManager.Play( Tank3DSoundManager.Sound.HitExplosion );

		// 적인경우
		if (this.gameObject.CompareTag ("EnemyTank")) 
		{
			// 체력이 0이하인경우 파괴
			if( health <= 0 )
			{
				//Update daily mission target count
				if (GetComponentInChildren<AIController> ().IsBoss && GetComponentInChildren<AIController> ().IsTank) 
				{
					// Boss tanks count as BOSS, non-boss tanks as TANK and non-boss non-tanks as
					// JEEP. A boss that is not a tank matches no branch and is not counted.
					UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.DESTROY, Constants.DMAction_Type.BOSS, Constants.DMAction_Using.NONE, 1);
				} 
				else if (!GetComponentInChildren<AIController> ().IsBoss && GetComponentInChildren<AIController> ().IsTank) 
				{
					UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.DESTROY, Constants.DMAction_Type.TANK, Constants.DMAction_Using.NONE, 1);
				} 
				else if (!GetComponentInChildren<AIController> ().IsBoss && !GetComponentInChildren<AIController> ().IsTank) 
				{
					UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.DESTROY, Constants.DMAction_Type.JEEP, Constants.DMAction_Using.NONE, 1);
				}

				// Each enemy tank death asks the battle base to recheck whether all base items are
				// destroyed.
				UTB_BattleBaseController battleBase = FindObjectOfType<UTB_BattleBaseController> ();
				if (battleBase != null) 
				{
					// check for completion of base clear Missions.
					battleBase.CheckForAllBaseItemDestroyed (true);
				}

				// A dying enemy can still summon helpers toward the player.
				if ( GetComponentInChildren<AIController>().canCallForHelp )
				{
					Debug.Log("calling for help");
					callHelpingNPC();
				}

				Instantiate(explosionParticle, transform.position,transform.rotation);
				// The short delay lets the explosion appear before the wreck is stripped.
				Invoke("DelayedDestroy", 0.2f);
			}
			else if(health <= GetComponentInChildren<AIController>().minHealthForHelp &&  GetComponentInChildren<AIController>().canCallForHelp)
			{
				Debug.Log("calling for help");
				callHelpingNPC();
			}
		} 
		// 플레이어인경우
		else if(this.gameObject.CompareTag("PlayerTank"))
		{
			if(health <= 0)
			{
				Instantiate(explosionParticle, transform.position,transform.rotation);
				Invoke("DelayedDestroy", 0.2f);
			}
		}
		// SAM 포탑인경우
		else if ( this.gameObject.CompareTag ("SAM")) 
		{
			if( health <= 0 )
			{
				UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.DESTROY, Constants.DMAction_Type.SAM, Constants.DMAction_Using.NONE, 1);

				Instantiate(explosionParticle, transform.position,transform.rotation);
				Invoke("DelayedDestroy", 0.2f);
			}
		}

		// 체력바가 유효할경우 updateBar call 한다.
		if (healthBar != null) 
		{
			// Runs for any tag, including the player, unlike the slider above.
			healthBar.updateBar (health);
		}

		// Lets other components on the same object react to death or hits. DontRequireReceiver
		// means objects without a handler are not flagged.
		if( health<=0)
			this.SendMessage ("HealthControllerDeathHook", SendMessageOptions.DontRequireReceiver);
		else
			this.SendMessage("HealthControllerHitHook", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// npc 가 몇 대인지 모를때 사용하는 방법
	/// </summary>
	private void callHelpingNPC()
	{

		// Scans every object tagged EnemyTank, this one included. Any helper that is willing and
		// in the target batch is sent to the player's current position.
		GameObject[] helpers= GameObject.FindGameObjectsWithTag("EnemyTank");
		for(int i=0; i < helpers.Length; i++)
		{
			// The target batch is this enemy's own batchId, unless helperIsDifferentBatch
			// redirects the call to batchIdForHelp.
			int batchIdToRespond = GetComponentInChildren<AIController>().batchId;
			if(GetComponentInChildren<AIController>().helperIsDifferentBatch)	// ex. for call helper from enemy tank to enemy base
			{
				batchIdToRespond = GetComponentInChildren<AIController>().batchIdForHelp;
			}
			if(( helpers[i].GetComponentInChildren<AIController>() != null)
			   && (helpers[i].GetComponentInChildren<AIController>().canGoForHelp) 
			   && ( helpers[i].GetComponentInChildren<AIController>().batchId == batchIdToRespond) )
			{
				Debug.Log(helpers[i].name);
				Vector3 targetPos = GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
				// Only agents that are active and enabled receive a destination.
				if(helpers[i].GetComponent<NavMeshAgent>().isActiveAndEnabled)
				{
					helpers[i].GetComponent<NavMeshAgent>().SetDestination(targetPos);
				}
			}
		}
	}

	private void DelayedDestroy()
	{
		if( !CompareTag("PlayerTank"))
		{
			// Rewards go into the shared totals kept in Constants; the player's own death pays
			// nothing.
			Constants.currentCash += killCashValue;
			Constants.currentCoin += killGoldValue;
		}

		// invoke event
		onDeath();

		// The floating bar is removed for every tag, so Update stops placing it.
		Destroy(HealthBarSlider);

		// disable components you don't need after destroy object.
		if(CompareTag("EnemyTank"))
		{
			// Destroy AIController Gameobject for AIController Script Method 'OnCollisionEnter'
			Destroy(transform.FindChild("AIController").gameObject);
			// Destroy AI Navmesh Agent for another find path
			Destroy(GetComponent<NavMeshAgent>());
		}

		// 파괴된 오브젝트 재질 교체
		for (int i = 0; i < toBlackenOnDeath.Length; i++) 
		{
			for (int j = 0; j < toBlackenOnDeath[i].materials.Length; j++) 
			{
				toBlackenOnDeath[i].materials[j].color = deadColor;
			}
		}

		// Get Component의 반환 값이 널이 아닐 경우 -> 플레이어 탱크 또는 적 탱크
		TankController tc = GetComponent<TankController>();
		if( tc != null )
		{
			// Freezes the hull in place so the wreck does not move.
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

			// The turret's collider is turned off so it no longer registers collisions.
			if( GetComponent<TankController>().TankTurret != null )
				GetComponent<TankController>().TankTurret.GetComponent<Collider>().enabled = false;

			// 이펙트 출력중인 파티클 제거
			// get all particle systems
			ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
			// disable every single particle system so they don't export glitches
			foreach( ParticleSystem particle in particleSystems )
			{
				// Child particle effects are switched off so they stop playing on the wreck.
				particle.gameObject.SetActive(false);
			}
			
			// 발사중인 총알 및 로켓 제거
			// Get all RocketControllers
			RocketController[] rockets = GetComponentsInChildren<RocketController>();
			// disable every single rocket
			foreach( RocketController rocket in rockets )
			{
				rocket.gameObject.SetActive(false);
			}
		}
		else
		{
			// 탱크가 아닐경우 -> 적 SAM 일경우
			// SAM
			Tank3DSAMController[] sams = GetComponentsInChildren<Tank3DSAMController>();
			// Objects without a TankController are treated as SAM sites; their controllers and
			// colliders are disabled and their cannons deactivated.
			foreach( Tank3DSAMController sam in sams )
			{
				sam.enabled = false;
				sam.GetComponent<Collider> ().enabled = false;
			}
			// Cannon
			Tank3DSAMCannon[] cannons = GetComponentsInChildren<Tank3DSAMCannon>();
			foreach( Tank3DSAMCannon cannon in cannons )
			{
				cannon.Deactivate();
			}
		}
		
		// 본체에서 분리될 부품(총구 및 포탑)에 리지드바디와 콜라이더를 추가하고 힘을 가함
		// power = 힘의 크기
		int randMin = -10;
		int randMax = 10;
		int power_y = -10;
		int power_z = 10;
		// Skipping parts that already have a Rigidbody keeps a part from being given a second body
		// and a second push.
		if( gun != null && gun.GetComponent<Rigidbody>() == null)
		{
			gun.AddComponent<Rigidbody>();
			gun.AddComponent<BoxCollider>();
			// The integer Random.Range excludes its maximum, so x and z each fall in -10..9 while
			// y keeps the inspector value; rolls of -4 and 7 give an impulse of (-4, y, 7).
			forceVectorGun.Set(Random.Range(randMin, randMax), forceVectorGun.y, Random.Range(power_y, power_z));
			gun.GetComponent<Rigidbody>().AddForce(forceVectorGun, ForceMode.Impulse);

		}
		
		if( turret != null && turret.GetComponent<Rigidbody>() == null)
		{
			turret.AddComponent<Rigidbody>();
			turret.AddComponent<BoxCollider>();
			forceVectorTurret.Set(Random.Range(randMin, randMax), forceVectorTurret.y, Random.Range(power_y, power_z));
			turret.GetComponent<Rigidbody>().AddForce(forceVectorTurret, ForceMode.Impulse); 
		}
		
		// 특정시간 이후 오브젝트 제거
		StartCoroutine(DestroyAfterTime());
	}
	
	IEnumerator DestroyAfterTime()
	{
		yield return new WaitForSeconds(TimeToReclaim);

		// Only tanks whose IsBattleTank is false are destroyed. Battle tanks and SAM sites log an
		// analytics event and stay as wrecks.
		if( gameObject != null && gameObject.GetComponent<TankController>() != null && !gameObject.GetComponent<TankController>().IsBattleTank)
		{
			// destroy everything
			Destroy( gameObject );
		}
		else
		{
			UTB_GAController.DesignEvent("EnemyBase:StartBattle:TankDestroy");
			moveToBottom(gameObject, 10);
		}
	}

	void moveToBottom(GameObject go, float toBottom)
	{
		// disable collider
		if(go!=null && go.GetComponent<Collider>()!=null)
		{
			// The root collider is disabled and the object stays where it is.
			go.GetComponent<Collider>().enabled=false;
		}
	}
}
