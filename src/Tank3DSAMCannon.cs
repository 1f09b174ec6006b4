/*
 * Fires one rocket per enable. FireRoutine recoils the barrel, climbs a new rocket with
 * RocketScript off, aims it at the player and marks the player's spot with the warning disc. It
 * then drives the rocket with RocketScript on until the rocket is gone or below y -10. After
 * TimeBetweenFire it enables the other cannons under its parent and disables itself, while
 * Deactivate waits for IsFiring to clear.
 */
using UnityEngine;
using System.Collections;

public class Tank3DSAMCannon : MonoBehaviour {
    public GameObject BulletPrefab;
    public float ShootHeight;
    public float TimeBetweenFire;
    public float LaunchSpeed;
    public float StrikeSpeed;
    public GameObject FireEffect;
    Transform Player;
    public Transform WarningDisc;
    Transform Target;
    public GameObject Barrel;
    public bool IsFiring = false;
    public GameObject temp;
	// Use this for initialization
	void Start ()
    {
        temp = GameObject.FindGameObjectWithTag("PlayerTank");
        if (temp != null)
        {
            Player = temp.transform;
        }
	
	}
	
	// Update is called once per frame
	void Update ()
    {

    }

    void OnEnable()
    {
        StartCoroutine("FireRoutine");
    }

    void OnDisable()
    {

    }

    IEnumerator FireRoutine()
    {

        float Recoil = 1.0f, RecoilTime = 0.25f;
        // Disabling this component does not stop a running coroutine, so a re-enable during a shot
        // starts a second FireRoutine that finds IsFiring set and ends at once.
        if (!IsFiring)
        {
            IsFiring = true;
            LeanTween.moveLocalY(Barrel, Barrel.transform.localPosition.y - Recoil, RecoilTime / 2).setOnComplete(() =>
            {
                // Reads localPosition after the drop, so it lifts by Recoil back to the start
                // height; each leg takes 0.125 s.
                LeanTween.moveLocalY(Barrel, Barrel.transform.localPosition.y + Recoil, RecoilTime / 2);
            });
            // Euler(-90, 0, 0) points the rocket's forward straight up, so the climb below heads
            // toward targetHeightVector.
            GameObject rocket = Instantiate(BulletPrefab,
                transform.position, Quaternion.Euler(Vector3.left*90.0f));
            GameObject fireEffect = Instantiate(FireEffect, transform.position, Quaternion.Euler(Vector3.right*90.0f));
            Vector3 targetHeightVector = rocket.transform.position + Vector3.up * ShootHeight;
            float targetAttainedThreshold = 2.0f;




            rocket.GetComponent<RocketScript>().enabled = false;
            // Hover rocket
            if (rocket != null)
            {
                // Ends within 2 units of the target point, for example about 18 units up for a
                // ShootHeight of 20.
                while (rocket != null && Vector3.Distance(rocket.transform.position, targetHeightVector) > targetAttainedThreshold)
                {
                    rocket.transform.Translate(rocket.transform.forward * LaunchSpeed*Time.deltaTime, Space.World);
                    yield return new WaitForEndOfFrame();
                }
                if (rocket != null)
                    rocket.transform.LookAt(Player);
            }
            // Enable Target Disc 
            if (Player != null)
            {
                WarningDisc.gameObject.SetActive(true);
                WarningDisc.GetComponent<Renderer>().enabled = true;
                // Only x and z follow the player, taken once at aim time; the disc keeps the
                // height BlinkScript gave it.
                WarningDisc.position = new Vector3(Player.transform.position.x, WarningDisc.position.y, Player.transform.position.z);
            }
            
            if (rocket != null)
            {
                rocket.GetComponent<RocketScript>().enabled = true;
                // Needs a HealthController on this object or a parent; its damage becomes the
                // rocket's damage.
                rocket.GetComponent<RocketScript>().damage = GetComponentInParent<HealthController>().damage;
                // Strike rocket
                while (rocket != null && rocket.transform.position.y > -10)
                {
                    rocket.transform.Translate(rocket.transform.forward * StrikeSpeed * Time.deltaTime, Space.World);
                    yield return new WaitForEndOfFrame();
                }
            }

            WarningDisc.gameObject.SetActive(false);
            yield return new WaitForSeconds(TimeBetweenFire);
            // Enables every other cannon under the same parent, whose OnEnable starts its own fire
            // cycle, then disables this one. IsFiring is cleared only after the handoff. A cannon
            // disabled meanwhile (player gone) hands on nothing.
            if (enabled)
                EnableSiblingCannon();
            IsFiring = false;
        }
       
    }

    void EnableSiblingCannon()
    {
        // The result also holds this cannon, hence the check below; a parent transform is
        // required.
        Tank3DSAMCannon[] cannons = transform.parent.GetComponentsInChildren<Tank3DSAMCannon>();
        foreach (Tank3DSAMCannon t in cannons)
        {
            if (t!=this){
                t.enabled = true;
            }
        }
        // Siblings are enabled first, so their OnEnable calls start their fire cycles before this
        // cannon switches off.
        this.enabled = false;
    }

    public void Deactivate()
    {
        StartCoroutine(DeactivateAfterFire());
    }

    IEnumerator DeactivateAfterFire()
    {
        while (IsFiring)
        {
            yield return new WaitForEndOfFrame();
        }
        // Reached only once IsFiring is cleared, which happens after TimeBetweenFire and the
        // handoff; deactivating also stops this object's coroutines.
        gameObject.SetActive(false);
    }
}
