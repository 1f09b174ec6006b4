/*
 * Spawns projectiles of several kinds at this object's position and rotation. Prefabs come from a
 * scene-wide UTB_TowerFirePrefabs and UTB_TowerSmokePrefabs, each found once and cached. Some
 * shots are taken from PoolingSystem by prefab name and others are copied with Instantiate. The
 * FireBulletsNew overloads cover three cases: a player shot with sound, a plain aimed shot, and a
 * tower shot whose weapon is chosen by sub_type. The fire and fireBullets methods launch copies of
 * rocketConstant. Most paths turn off collisions between the new shot and the listed objects so it
 * does not hit its own shooter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UTB_RocketController : MonoBehaviour {
	//Public Variables
	public GameObject prefab;
	public float speed;
	public GameObject lookAtPoint;
	public GameObject[] ignoreCollisions;
	public GameObject smoke;
	public ConstantForce rocketConstant;
	public GameObject ignoreCollision;
	public float rocketSpeed;                               //Speed of generated rocket
	public float damage;                                    //Power of generated rocket  
	public float ammoCount;                                 //Count of available rockets
    /// <summary>
    /// The last rocket spawned by sub_type 1, fire or fireBullets; each of those shots overwrites
    /// it.
    /// </summary>
    private ConstantForce rocketPrefab;
    private UTB_Rocket rocket;
	public bool OverrideDamage = false;
    private UTB_TowerFirePrefabs towerFires;
    private UTB_TowerSmokePrefabs towerSmokes;
    public GameObject projectile;

    public Transform[] muzzlePositions;

    public int id;
    public AudioClip clip;

    public AudioSource source;
    public AudioSource RocketSound;
	public float SetSpeed;
	Quaternion initial;
	Quaternion final;
	/// <summary>
	/// Tesla and Laser are kept between calls so each of these weapons is spawned once and later
	/// calls reuse it.
	/// </summary>
	GameObject Tesla;
	GameObject Laser;
	GameObject MiniRocket;
	bool true_false = false;
	public float MiniPodDelay;
	public int MiniPodOneFireMisileCount;
	GameObject StunGun;
	bool firstCheck = true;
	/// <summary>
	/// The pod launch pitch in degrees; pod rockets are tilted by -Angle1 about their local X axis
	/// and pod smoke by -Angle1-20.
	/// </summary>
	public float Angle1 = 45; // 0-90
	/// <summary>
	/// Targets at or within this distance of the pod rocket's spawn point leave that rocket
	/// inactive.
	/// </summary>
	public float BlindSpot = 8;

    void Start() {
        // Replaces any inspector value, so fire() starts with a relativeForce of (0,0,100).
        rocketSpeed = 100;
    }

    void Awake() {
       
    }

    /// <summary>
    /// FindObjectOfType searches the whole scene, so the result is cached; if none exists the field
    /// stays null and every call searches again.
    /// </summary>
    private UTB_TowerFirePrefabs GetTowerFires() {
        if (towerFires == null) {
            towerFires = GameObject.FindObjectOfType<UTB_TowerFirePrefabs>();
        }
        return towerFires;
    }

    private UTB_TowerSmokePrefabs GetTowerSmokes() {
        if (towerSmokes == null) {
            towerSmokes = GameObject.FindObjectOfType<UTB_TowerSmokePrefabs>();
        }
        return towerSmokes;
    }

    /// <summary>
    /// The volley is a pooled instance of prefab, taken by name. It ends marked as player fire, not
    /// enemy fire, with the parent tank as its Sender. FireRange is used as the force magnitude
    /// along the bullet's forward axis, so a larger value gives a faster launch. A
    /// UTB_TankController on a parent and a Collider on transform.parent are required.
    /// </summary>
    public void FireBulletsNew(float damage,float FireRange)
    {
        var source = transform.GetComponentInParent<UTB_TankController>().GetComponent<AudioSource>();
        var clip = GameObject.FindObjectOfType<UTB_SoundManager>().GetTankSound(id).clip;
        GameObject.FindObjectOfType<UTB_SoundManager>().PlaySound(source, clip);
        GameObject FireBullet =
	    PoolingSystem.Instance.InstantiateAPS(prefab.name,transform.position, transform.rotation);
		FireBullet.GetComponent<SphereCollider>().enabled = true;
        FireBullet.GetComponent<UTB_FireController>().isEnemyFire=false;
        
		FireBullet.GetComponent<UTB_FireController>().isPlayerFire=false;

		// Keeps the bullet from colliding with the tank that fired it, which is also its spawn
		// point.
		Physics.IgnoreCollision(FireBullet.GetComponent<Collider>(), transform.parent.GetComponent<Collider>());
		foreach (GameObject g in ignoreCollisions) {
			Physics.IgnoreCollision (FireBullet.GetComponent<Collider>(), g.GetComponent<Collider>());
		}

        FireBullet.GetComponent<UTB_FireController>().SetDamage(damage);
        FireBullet.GetComponent<UTB_FireController>().isPlayerFire = true;
        FireBullet.GetComponent<UTB_FireController>().Sender = transform.GetComponentInParent<UTB_TankController>().gameObject;
        FireBullet.GetComponent<Rigidbody>().AddForce(FireBullet.transform.forward * FireRange);
    }

    /// <summary>
    /// Copies prefab with Instantiate instead of the pool and plays no sound. It aims at LookPos
    /// and pushes the bullet with the speed field.
    /// </summary>
    public void FireBulletsNew(float damage, Vector3 LookPos)
    {
        GameObject FireBullet = Instantiate(prefab, transform.position, transform.rotation);

        foreach (GameObject g in ignoreCollisions)
        {
            Physics.IgnoreCollision(FireBullet.GetComponent<Collider>(), g.GetComponent<Collider>());
        }

        FireBullet.GetComponent<UTB_FireController>().SetDamage(damage);

        // Aiming happens before AddForce so the push follows the new forward axis rather than the
        // spawn rotation.
        FireBullet.transform.LookAt(LookPos);
        FireBullet.GetComponent<Rigidbody>().AddForce(FireBullet.transform.forward * speed);
    }

    /// <summary>
    /// Returns the prefab itself, not an instance; sub_type 1 copies it with Instantiate.
    /// </summary>
    private ConstantForce InstantiateRocketFire() {
        return GetTowerFires().Rocket;
    }
    private GameObject InstantiateRocketPodFire() {
        GameObject fire = GetTowerFires().RocketsPodFire;
        GameObject go = PoolingSystem.Instance.InstantiateAPS(fire.name, transform.position,
                                                              transform.rotation);
        go.GetComponent<ForwardMove>().setThrust(10);
        go.GetComponent<BoxCollider>().enabled = true;
        return go;
    }
	/// <summary>
	/// Turns the rocket toward target for about two seconds of frame time, stopping early once the
	/// rocket is destroyed. Using deltaTime as the Lerp factor closes only a small share of the
	/// remaining angle each frame, about 1/60 at 60 fps, so the turn eases in gradually.
	/// </summary>
	IEnumerator RocketPodFireRotation(GameObject rocket,Vector3 target)
	{
		float time = 0;
		while (time < 2) {
			if (rocket != null) {
				final = Quaternion.LookRotation (target - rocket.transform.position, Vector3.up);
				rocket.transform.rotation = Quaternion.Lerp (rocket.transform.rotation, final,Time.deltaTime); 
				time += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			} else {
				break;
			}
		}
	}
	/// <summary>
	/// Waits 0.2 s and then takes pooled pod smoke at the muzzle. With Angle1 at 45 the smoke is
	/// rotated by -65 degrees about X.
	/// </summary>
	IEnumerator InstantiateRocketPodSmoke()
	{
		{
			yield return new WaitForSeconds(0.2f);
			GameObject smoke = GetTowerSmokes().RocketsPodSmoke;

            GameObject go = PoolingSystem.Instance.InstantiateAPS(smoke.name, transform.position,
                                                                  transform.rotation);
			go.GetComponent<ParticleSystem>().enableEmission = true;
			go.transform.Rotate(new Vector3(-Angle1-20,0,0));
			yield return go;
		}
	}
	/// <summary>
	/// The host and target are positioned on the prefab before it is copied. The copy placed at the
	/// world origin therefore has its host at this muzzle and its target at the object tagged
	/// PlayerTank, which must exist.
	/// </summary>
	private GameObject InstantiateTeslaFire(Vector3 lookpos) {
		GameObject fire = GetTowerFires().TeslaFire;
		GameObject player = GameObject.FindGameObjectWithTag ("PlayerTank");
		LightningTargetHost hosts = fire.GetComponent<LightningTargetHost>();
		hosts.Host.transform.position = transform.position;
		hosts.Host.GetComponent<LighteningScript>().target = player;
		hosts.Target.transform.position = player.transform.position;
		Vector3 Pos = new Vector3(0f,0f,0f);	
		Quaternion Rot = Quaternion.Euler(0,0,0);
		GameObject go = Instantiate(fire, Pos, Rot);
		return go;
	}
	
	private GameObject InstantiateLaserFire() {
		GameObject fire = GetTowerFires().LaserFire;
		GameObject go = Instantiate(fire, transform.position, transform.rotation);
		return go;
	}

	private GameObject InstantiateMiniRocketFire() {
		GameObject fire = GetTowerFires().MiniRocket;
        GameObject go = PoolingSystem.Instance.InstantiateAPS(fire.name, transform.position,
                                                              transform.rotation);
        go.GetComponent<BoxCollider>().enabled = true;
        return go;
	}
	/// <summary>
	/// After secs seconds, resets minPodRocketsCount to 1 and clears true_false.
	/// </summary>
	private IEnumerator MiniPodDelayFactor(float secs)
	{
		yield return new WaitForSeconds (secs);
		minPodRocketsCount = 1;
		true_false = false;
	}
	private GameObject InstantiateStunGunFire() {
		GameObject fire = GetTowerFires().StunGunFire;

        GameObject go = PoolingSystem.Instance.InstantiateAPS(fire.name, transform.position,
                                                              transform.rotation);
        go.GetComponent<BoxCollider>().enabled = true;

        foreach (GameObject g in ignoreCollisions)
        {
            Physics.IgnoreCollision(go.GetComponent<Collider>(), g.GetComponent<Collider>());
        }

        return go;
	}
	private int minPodRocketsCount = 1;
	/// <summary>
	/// sub_type selects the weapon: 1 rocket, 2 or 3 rocket pod, 4 stun gun, 5 Tesla, 6 mini
	/// rocket, 7 laser. Any other value fires nothing. freezTime is read only by the stun gun.
	/// </summary>
	public void FireBulletsNew(float damage, float FireRange, Vector3 LookPos,int sub_type,float freezTime)
	{
		if (sub_type == 1) {
			// The smoke is parented to this object so it stays at the muzzle.
			GameObject mysmoke = Instantiate (smoke, transform.position, transform.rotation);
			mysmoke.transform.parent = gameObject.transform; 

			rocketPrefab = Instantiate(InstantiateRocketFire(), transform.position, transform.rotation);
			rocketPrefab.relativeForce = new Vector3(0,0,rocketSpeed);
			float XX = Mathf.Sin(transform.rotation.eulerAngles.y* 3.14f/180) ;
			float ZZ = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180) ;

		   RocketScript rocket = rocketPrefab.gameObject.GetComponent<RocketScript> ();
           rocket.transform.LookAt(LookPos);
           rocket.damage = damage;
            // The rocket is tweened to LookPos in a fixed 0.2 s, so its arrival time does not
            // depend on distance.
            LeanTween.move(rocket.gameObject, LookPos, 0.2f);
            foreach (GameObject g in ignoreCollisions)
            {
                Physics.IgnoreCollision(rocket.GetComponent<Collider>(), g.GetComponent<Collider>());
            }
       	}
		else if (sub_type == 2 || sub_type == 3)
		{			
			GameObject mysmoke = Instantiate (smoke, transform.position, transform.rotation);
			mysmoke.transform.parent = gameObject.transform;
            GameObject FireBullet = InstantiateRocketPodFire();
            FireBullet.GetComponent<UTB_FireController>().isEnemyFire = true;
            FireBullet.GetComponent<UTB_FireController>().SetDamage(damage);

            float Distance = Vector3.Distance(LookPos,FireBullet.transform.position);

			// A negative rotation about local X pitches the nose up by Angle1 degrees.
			FireBullet.transform.Rotate(new Vector3(-Angle1,0,0),Space.Self);
			// The rocket is switched off first and switched back on only beyond BlindSpot. With
			// BlindSpot 8, a target 5 units away leaves it inactive, while one 12 units away
			// launches it toward LookPos.
			FireBullet.SetActive (false);			
			if (Distance > BlindSpot) {
				FireBullet.SetActive (true);
				FireBullet.GetComponent<ForwardMove> ().target = LookPos;
			}
		}
		else if (sub_type == 4) {
			StunGun = InstantiateStunGunFire();
			UTB_FireController controller = StunGun.GetComponent<UTB_FireController>();
		    // The stun duration is passed to the explosion's freeze script, not to the projectile
		    // itself.
		    controller.Explosion.GetComponent<StunGunFreezScript>().freezTime = freezTime;
            controller.SetDamage(damage);
			StunGun.GetComponent<Rigidbody>().AddForce(StunGun.transform.forward* 30);
		}else if (sub_type == 5) {
			// Only one Tesla exists at a time; while it exists, further calls change nothing,
			// including its damage.
			if(Tesla == null){
				Tesla = InstantiateTeslaFire(LookPos);
				Tesla.GetComponentInChildren<UTB_FireController>().SetDamage(damage);
				Tesla.GetComponentInChildren<UTB_FireController>().isEnemyFire=true;
			}
		}else if (sub_type == 6) {
			MiniRocket = InstantiateMiniRocketFire();
			MiniRocket.GetComponent<UTB_FireController>().SetDamage(damage);
			MiniRocket.GetComponent<UTB_FireController>().isEnemyFire=true;
            // The mini rocket reaches LookPos in 0.3 s, and its smoke follows 0.2 s later through
            // the coroutine.
            LeanTween.move(MiniRocket, LookPos, 0.3f);
            StartCoroutine(InstantiateRocketPodSmoke());
		
		}else if (sub_type == 7) {
			// The laser is created once. Every call then refreshes its damage and sets NowLength
			// to the distance from the muzzle to LookPos.
			if(Laser == null)Laser = InstantiateLaserFire();
			Laser.GetComponent<csLaser2>().damage = damage;
			Laser.GetComponent<csLaser2>().LaserHitEffect.GetComponent<UTB_FireController>().isEnemyFire=true;
			Laser.GetComponent<csLaser2>().NowLength = Vector3.Distance(LookPos,transform.position);
		}
	}

    void PlayRocketFire() {
    }

    public void FreezEnemy(UTB_TankController tank,float freezTime) {
      
    }

	/// <summary>
	/// Sets a start velocity from the yaw alone, using 3.14 as pi. At a yaw of 90 degrees, sin
	/// gives about 1 and cos about 0.0008, so the velocity is about (100,0,0.08). Vertical speed
	/// starts at zero and relativeForce keeps pushing along the local z axis.
	/// </summary>
	public void fire(){
		GameObject mysmoke = Instantiate(smoke, transform.position, transform.rotation);
		mysmoke.transform.parent = gameObject.transform;
			rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
			rocketPrefab.relativeForce = new Vector3(0,0,rocketSpeed);
			float XX = Mathf.Sin(transform.rotation.eulerAngles.y* 3.14f/180) ;
			float ZZ = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180) ;
			rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3(XX*rocketSpeed,0,ZZ * rocketSpeed);
			rocket = rocketPrefab.gameObject.GetComponent<UTB_Rocket>();
		    rocket.damage = damage;
			// Collisions are skipped only when ignoreCollision has an enabled Collider; the other
			// fire methods require one.
			if (ignoreCollision.GetComponent<Collider> () && ignoreCollision.GetComponent<Collider> ().enabled) {
			    Physics.IgnoreCollision (rocketPrefab.GetComponent<Collider> (), ignoreCollision.GetComponent<Collider> ());
			}
			
	}
	/// <summary>
	/// TransformDirection turns the local (0,0,rocketSpeed) into a world vector stored in force. No
	/// start velocity is set, so the rocket accelerates from rest.
	/// </summary>
	public void fire(Transform player){
		GameObject mysmoke = Instantiate(smoke, transform.position, transform.rotation);
		mysmoke.transform.parent = gameObject.transform;
		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		Vector3 direction = new Vector3(0,0,rocketSpeed);
		direction = transform.TransformDirection(direction);
		rocketPrefab.force = direction;
		
		
		rocket = rocketPrefab.gameObject.GetComponent<UTB_Rocket>();
        rocket.damage = damage;
	
		Physics.IgnoreCollision (rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
		

	}
  
    /// <summary>
    /// Follows the same steps as fire(), with the speed fixed at 20.
    /// </summary>
    public void fireBullets() {
        // Bullets fly at 20; rocketSpeed stays as it is for the other fire calls.
        float bulletSpeed= 20;
		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		rocketPrefab.relativeForce = new Vector3(0,0,bulletSpeed);
		float XX = Mathf.Sin(transform.rotation.eulerAngles.y* 3.14f/180) ;
		float ZZ = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f / 180) ;
		rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3(XX*bulletSpeed,0,ZZ * bulletSpeed);
		rocket = rocketPrefab.gameObject.GetComponent<UTB_Rocket>();
        rocket.damage = damage;
		Physics.IgnoreCollision (rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());

	}
}
