/*
 * Makes an enemy chase and shoot at anything tagged PlayerTank while it stays inside this object's
 * trigger, and sends its NavMeshAgent back to its spawn point when the player leaves. A normal
 * enemy slews one turret and fires when the turret's forward ray hits the player after its reload
 * time. A boss keeps one reload timer per rocket in BossRocketControllers, aiming and firing each
 * rocket on its own schedule.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
	public GameObject tankObject;
	public TankController tankController;
	public GameObject turret;
	private NavMeshAgent agent;

	private Vector3 defaultLocation;

	public bool canTriggerOnHit;
	public bool canCallForHelp;
	public int minHealthForHelp;

	public bool canGoForHelp;
	public int batchId;
	public int batchIdForHelp = 1;
	public bool helperIsDifferentBatch;
	public float reloadTime = 5f;
	public bool callHelpAfterDeath;
	private float lastTime;

	public bool IsBoss;
	public RocketController[] BossRocketControllers;
	public bool IsTank=true;

	/// <summary>
	/// Per-rocket reload timers for the boss, index-aligned with BossRocketControllers because
	/// Start sizes it from that array.
	/// </summary>
	private float[] LastTime;

	public float TimeFromReload;
	// Use this for initialization
	void Start()
	{
		agent = tankObject.GetComponent<NavMeshAgent>();
		defaultLocation = tankObject.transform.position;
		// Starting the timer at TimeFromReload shortens the first wait: the first shot needs only
		// reloadTime minus TimeFromReload seconds of contact.
		lastTime = TimeFromReload;
		LastTime = new float[BossRocketControllers.Length];
		for (int i = 0; i < BossRocketControllers.Length; i++)
		{
			// Staggers the boss rockets so they do not all fire at once: with reloadTime 5 the
			// timers start at 5, 1 and -3, so rocket 0 fires on its first aimed frame and the next
			// two about 4 and 8 seconds later.
			LastTime[i]=reloadTime-4*i;
		}
	}

    void MoveToDefaultLocation()
    {
        if (agent && agent.enabled)
        {
            agent.SetDestination(defaultLocation);
        }
    }
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag ("PlayerTank")) {
			Debug.Log("trigger exit");
			MoveToDefaultLocation();
		}
	}
	void OnTriggerStay(Collider other)
	{
		if (!IsBoss) {
			if (other.CompareTag ("PlayerTank")) {
				// The timer advances only while the player is inside the trigger; inside this
				// physics callback Time.deltaTime gives the fixed step.
				lastTime += 1f * Time.deltaTime;
				if (agent && agent.enabled) {
					agent.SetDestination (other.transform.position);
				}
				
				if (lastTime > reloadTime) {
					if (agent && agent.enabled) {
						agent.SetDestination (other.transform.position);
					}
				}
				
				float speed = 2f;
				
				Quaternion lookRotation = Quaternion.LookRotation (other.transform.position - turret.transform.position);
				// Turns only a fraction of the way each call, so the turret sweeps toward the
				// player instead of snapping.
				turret.transform.rotation = Quaternion.Slerp (turret.transform.rotation, lookRotation, Time.deltaTime * speed);
				
				RaycastHit hit;
				Vector3 forward = turret.transform.TransformDirection (Vector3.forward);
				// The first collider along the barrel must be the player, so anything in between
				// blocks the shot.
				if (Physics.Raycast (turret.transform.position, forward, out hit)) {
					
					if(hit.collider.CompareTag("PlayerTank") && lastTime > reloadTime)
					{
						lastTime = 0;
						if(IsTank)
					   tankController.fireRocket();
					    else
							tankController.FireCannon();
					}
				}
			}
		} else {
			if(other.CompareTag ("PlayerTank")){
				for (int i = 0; i < BossRocketControllers.Length; i++)
		{
					LastTime[i] += 1f * Time.deltaTime;
					if (agent && agent.enabled) {
						agent.SetDestination (other.transform.position);
					}
					
					if (LastTime[i] > reloadTime) {
						if (agent && agent.enabled) {
							agent.SetDestination (other.transform.position);
						}
					}
				}
					
					
					float speed = 2f;
					
					Quaternion startRotation = turret.transform.rotation;
					Quaternion lookRotation = Quaternion.LookRotation (other.transform.position - turret.transform.position);
					turret.transform.rotation = Quaternion.Slerp (turret.transform.rotation, lookRotation, Time.deltaTime * speed);

					// Keeps only the yaw from the slerp, so the boss turret turns flat and never
					// tilts.
					turret.transform.rotation = Quaternion.Euler(startRotation.eulerAngles.x,
					                                             turret.transform.rotation.eulerAngles.y,
					                                             startRotation.eulerAngles.z);

				
				RaycastHit hit;
					for (int j = 0; j < BossRocketControllers.Length; j++)
				    {
						RocketController currentRocket = BossRocketControllers[j];
						Vector3 forward = currentRocket.transform.TransformDirection(Vector3.forward);
						if (Physics.Raycast(currentRocket.transform.position, forward, out hit))
						{
					if(hit.collider.CompareTag("PlayerTank") )
					{

									// A rocket already aimed at the player but still reloading
									// neither fires nor turns.
									if(LastTime[j] > reloadTime )
					{
										LastTime[j] = 0;
					if(IsTank)
											tankController.FireRocket(currentRocket, hit.collider.transform);
					  else
						            	tankController.FireCannon();
					}
					}
					else
							{
								// A rocket whose ray hits something else, or (in the branch below)
								// nothing at all, turns toward the player on its own.
								lookRotation = Quaternion.LookRotation(other.transform.position - currentRocket.transform.position);
								currentRocket.transform.rotation = Quaternion.Slerp(currentRocket.transform.rotation, lookRotation, Time.deltaTime * speed);
 							}
						}
						else
						{
							lookRotation = Quaternion.LookRotation(other.transform.position - currentRocket.transform.position);
							currentRocket.transform.rotation = Quaternion.Slerp(currentRocket.transform.rotation, lookRotation, Time.deltaTime * speed);
						}
					}
			}
		}
	}
}
