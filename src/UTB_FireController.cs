/*
 * Handles a pooled projectile's hits. OnTriggerEnter picks a branch by the touched object's tag,
 * applies the stored damage to that target's health component, plays hit sounds and returns the
 * projectile to PoolingSystem. The isPlayerFire and isEnemyFire flags and the Sender tank decide
 * friendly fire, which either despawns the shot or ignores the contact, without damage.
 * StartExplosion is the shared end of most damaging hits.
 */
using UnityEngine;
using System.Collections;

public class UTB_FireController : MonoBehaviour
{

    public GameObject Explosion;
	public bool isPlayerFire;
	public bool isEnemyFire;
    public GameObject Sender;
    public AudioSource audiosource;
    GameObject explosionInstance;
    /// <summary>
    /// Damage per hit is 10 unless SetDamage changes it before impact. It is passed to whichever
    /// health component the tag branch finds.
    /// </summary>
    float damage = 10f;
    [HideInInspector]
    public float radius = 5f;
    public float power = 350f;

    // Use this for initialization
    void Start()
	{
		
    }
	
	// Update is called once per frame
	void Update () 
	{		
	}
    public void SetDamage(float damage)
    {
        this.damage = damage;
    }
    public float GetDamage()
    {
        return damage;
    }
	public void OnTriggerEnter(Collider collision)
	{

        // Touching other projectiles (Rocket or CannonBall tags), or objects named
        // AIControllerTower or AIController, does nothing, and the projectile keeps flying.
        if (collision.gameObject.tag.Equals("Rocket") || collision.gameObject.tag.Equals("CannonBall") || collision.gameObject.name.Equals("AIControllerTower") ||  collision.gameObject.name.Equals("AIController"))
            return;
        UTB_HealthController healthController = null;

        if (collision.gameObject.tag.Equals("HQ"))
        {
            // Enemy fire that reaches an HQ is despawned with no damage and no explosion.
            if(isEnemyFire)
            {
                DisbaleFire();
                return;
            }

            healthController = collision.gameObject.GetComponentInParent<UTB_HealthController>();
            healthController.UpdateHealth(damage);
            StartExplosion(collision);
        }

        else if (collision.gameObject.tag.Equals("units"))
        {
            // The building-hit sound plays for any projectile touching a unit when a
            // UTB_SoundManager exists, and it plays before the friendly-fire check.
            if (FindObjectOfType<UTB_SoundManager>() != null)
            {
                AudioSource hitSource = collision.gameObject.GetComponentInParent<AudioSource>();
                FindObjectOfType<UTB_SoundManager>().PlaySound(hitSource, FindObjectOfType<UTB_SoundManager>().BuildingHit.clip);
            }

            if(!isEnemyFire)
            {
                healthController = collision.gameObject.GetComponentInParent<UTB_HealthController>();
                healthController.UpdateHealth(damage);
                StartExplosion(collision);
            }
            else
            {
                // Enemy fire on a unit returns without despawning, so the projectile stays active.
                return;
            }
        }
            
		else if(collision.gameObject.tag.Equals("PlayerTank"))
		{
            // The collider is switched off before the sender check, so this projectile cannot
            // trigger again.
            GetComponent<Collider>().enabled = false;
			// A shot whose sender is a player-side tank (IsEnemyTank false) despawns without
			// harming the player tank. A missing sender, or a sender without a UTB_TankController,
			// falls through to the damage step.
			if(Sender != null && Sender.GetComponent<UTB_TankController>() != null && !Sender.GetComponent<UTB_TankController>().IsEnemyTank)
			{
				DisbaleFire();
				return;
			}
			collision.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
            // Each of x and z is +0.7 or -0.7, chosen by the parity of Random.Range(0, 10), and
            // then scaled by 15000. For example, (0.7, 0, -0.7) gives an impulse of (10500, 0,
            // -10500). This branch despawns without an explosion effect.
            collision.GetComponent<Rigidbody>().AddForce(new Vector3((Random.Range(0, 10) % 2 == 0) ? 0.7f : -0.7f, 0f, (Random.Range(0, 10) % 2 == 0) ? 0.7f : -0.7f) * 15000, ForceMode.Impulse);
            PoolingSystem.DestroyAPS(gameObject);
        }
            
		else if(collision.gameObject.tag.Equals("EnemyTank"))
		{
			HealthController tankHealth = collision.gameObject.GetComponent<HealthController>();
			if(tankHealth != null)
			{
				tankHealth.getHitWithDamage(damage);
				StartExplosion(collision);
			}
		}
        else if (collision.gameObject.tag.Equals("BattleEnemyTank"))
        {

            AudioSource hitSource = collision.gameObject.GetComponentInParent<AudioSource>();
            FindObjectOfType<UTB_SoundManager>().PlaySound(hitSource, FindObjectOfType<UTB_SoundManager>().TankHit.clip);

            // Only player fire damages a battle enemy tank, through the UTB_HealthController on
            // the tank itself rather than on a parent. Any other fire just despawns.
            if (isPlayerFire)
            {

                UTB_TankController t = collision.gameObject.GetComponent<UTB_TankController>();
                if (t != null && !t.Isdestoryed)
                {
                }

                healthController = collision.gameObject.GetComponent<UTB_HealthController>();
                healthController.UpdateHealth(damage);
                StartExplosion(collision);

            }
            else
            {
                DisbaleFire();
            }

        }
        else if (collision.gameObject.tag.Equals("SAM"))
        {
            HealthController samHealth = collision.gameObject.GetComponent<HealthController>();
            if (samHealth != null)
            {
                samHealth.getHitWithDamage(damage);
                StartExplosion(collision);
            }
        }
		else if(collision.gameObject.tag.Equals("plane"))
		{
            StartExplosion(collision);
            PoolingSystem.DestroyAPS(gameObject);
        }
        else if(collision.gameObject.tag.Equals("Wall"))
        {
            StartExplosion(collision);
        }
    }

	/// <summary>
	/// Spawns the Explosion effect at the projectile, plays its sound, resets pooled state and
	/// despawns the projectile. The despawn still happens when Explosion is unset.
	/// </summary>
	private void StartExplosion(Collider collision)
	{
        if (Explosion != null)
        {
            // LaserHit effects are created with Instantiate. Others come from the pool by prefab
            // name, and their UTB_DestroyAfterForPool is re-enabled when present.
            if(Explosion.tag == "LaserHit")
            {
                explosionInstance = Instantiate(Explosion, transform.position, Quaternion.FromToRotation(Vector3.down, collision.transform.position));
            }
            else
            {
                explosionInstance = PoolingSystem.Instance.InstantiateAPS(Explosion.name, transform.position, Quaternion.FromToRotation(Vector3.down, collision.transform.position));

                if (explosionInstance.GetComponent<UTB_DestroyAfterForPool>() != null)
                    explosionInstance.GetComponent<UTB_DestroyAfterForPool>().enabled = true;
            }    
            // The sound needs both an AudioSource on this projectile and a UTB_SoundManager, but
            // it plays through the explosion instance's AudioSource.
            if (GetComponent<AudioSource>() != null  && FindObjectOfType<UTB_SoundManager>() != null)
            {
                FindObjectOfType<UTB_SoundManager>().PlaySound(explosionInstance.GetComponent<AudioSource>(), FindObjectOfType<UTB_SoundManager>().HitExplosion.clip);
            }
        }
        if(gameObject.transform.FindChild("RocketLevel08") != null)
        {
            PoolingSystem.DestroyAPS(gameObject.transform.FindChild("RocketLevel08").gameObject);
        }
        // Clearing the side flags and the velocity means the pooled object comes back with no side
        // and at rest.
        if (gameObject.tag== "CannonBall")
        {
            isEnemyFire = false;
            isPlayerFire = false;
        }
        Rigidbody bodyRigid = gameObject.GetComponent<Rigidbody>();
        if (bodyRigid)
        {
            bodyRigid.velocity = Vector3.zero;
            bodyRigid.angularVelocity = Vector3.zero;
        }
        PoolingSystem.DestroyAPS(gameObject);
    }
    /// <summary>
    /// Waits one frame, then pushes every rigidbody within radius of explosionPos with power and an
    /// upwards modifier of 1, and finally despawns this projectile.
    /// </summary>
    IEnumerator CreateExplosion(Vector3 explosionPos)
    {
        yield return null;

        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
            {
                print(rb.name);
                rb.AddExplosionForce(power, explosionPos, radius, 1.0F);
            }
        }
        PoolingSystem.DestroyAPS(gameObject);
    }
    void DisbaleFire()
    {
        PoolingSystem.DestroyAPS(gameObject);
    }
}
