/*
 * Aims an enemy tower at player tanks and fires at them, and Init must run first. Init reads the
 * item's stats, picks a default fire rate when it is zero, and sizes the trigger sphere. When a
 * player tank enters during battle, the Rotate spin stops and a tween turns the turret. The end of
 * each turn fires and, while the target lives, starts the next turn. Firing is gated by canFire,
 * which resets after FireRate, and the damage is split over the rockets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UTB_TowersAIController : MonoBehaviour 
{
	/// <summary>
	/// INSTANCE VARIABLES
	/// </summary>
	private UTB_OpponentItemController OppoItem;
	private UTB_RocketController[] RocketController;
	public GameObject Turret;
	private float FireRate;
	public float Range = 10f;
	public float Damage = 10f;
	private bool canFire = true;
	private float lastDamge;
	private GameObject target;

	void Start () 
	{
	}

	public void Init(UTB_OpponentItemController item,UTB_RocketController[] rockets)
	{
		OppoItem = item;
		this.RocketController = rockets;
		Turret = OppoItem.ItemModel.GetComponentInChildren<Rotate> ().gameObject;

		FireRate = OppoItem.GetItemInfo ().fire_rate;
		// A zero fire rate falls back by sub type: 5 for sub type 4, 0.2 for sub type 6 and 3
		// otherwise.
		if (FireRate == 0) {
			if (OppoItem.GetItemInfo ().item_type == (int)UTB_Constants.ITEM_TYPE.TOWER && OppoItem.GetItemInfo ().item_sub_type == 4) {
				FireRate = 5.0f;
			} else if (OppoItem.GetItemInfo ().item_type == (int)UTB_Constants.ITEM_TYPE.TOWER && OppoItem.GetItemInfo ().item_sub_type == 6) {
				FireRate = 0.2f;
			} else {
				FireRate = 3;
			}
		}
		Damage = OppoItem.GetItemInfo ().attack;
		Range = OppoItem.GetItemInfo ().fire_range;
		SetTowerFireRange (Range);
	}

	void SetTowerFireRange(float range)
	{
		// The radius is twice the range; for example, a range of 10 gives 20.
		GetComponent<SphereCollider>().radius = range*2;
	}

	void DefaultRotation(bool enable)
	{
		if (OppoItem != null && OppoItem.ItemModel.GetComponentInChildren<Rotate> () != null) {
			OppoItem.ItemModel.GetComponentInChildren<Rotate> ().enabled = enable;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag ("PlayerTank")  && !OppoItem.isDestroyed) {
			
			DefaultRotation(true);

			target = null;
			// Turning the collider off and on makes tanks still inside raise OnTriggerEnter again,
			// so another tank can become the target.
			gameObject.GetComponent<SphereCollider>().enabled = false;
			gameObject.GetComponent<SphereCollider>().enabled = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (UTB_BattleBaseController.IS_BATTLE_START) {
			OnEnterLocal (other);
		}
	}

	void OnEnterLocal(Collider other)
	{
		if (other.gameObject.CompareTag ("PlayerTank")  && !OppoItem.isDestroyed) {
			
			DefaultRotation(false);

			target = other.gameObject;
			MoveTurretAndFire(target);
		}
	}

	void MoveTurretAndFire(GameObject other) 
	{
		if(Turret != null && other != null)
		{
			Quaternion targetRotation = Quaternion.LookRotation(other.transform.position - Turret.transform.position);
			targetRotation = Quaternion.Euler (0, targetRotation.eulerAngles.y, 0);
			// Each turn takes FireRate seconds.
			LeanTween.rotate(Turret.gameObject, targetRotation.eulerAngles,FireRate).setEase(LeanTweenType.linear).setOnComplete( (object obj) => 
				{
					Fire(other);
					// The loop stops once the target has left, its tank is destroyed, this tower
					// is destroyed or the battle ends.
					if (target != null && !target.GetComponentInChildren<UTB_TankController>().Isdestoryed
						&& !OppoItem.isDestroyed && UTB_BattleBaseController.IS_BATTLE_START)
					{
						MoveTurretAndFire(target);
					}

				} );				
		}
	}

	private IEnumerator TestFire(GameObject other)
	{
		while (target != null) 
		{
			Fire (other);
			yield return new WaitForSeconds (FireRate);
		}
	}

	private void Fire(GameObject other)
	{
		if (canFire)
		{ 
			canFire = false;
			if(isActiveAndEnabled)
			StartCoroutine(SetCanFire());
			if (isActiveAndEnabled) 
			{
				StartCoroutine (RocketFireDelay ());
			}
		}
	}

	private IEnumerator RocketFireDelay()
	{
		foreach (UTB_RocketController rocket in RocketController) 
		{
			// For example, an attack of 30 with three rockets gives 10 per rocket, fired 0.2
			// seconds apart.
			float damage = Damage / RocketController.Length;
			if (target != null) {
				Vector3 pos = target.transform.position;					
				rocket.FireBulletsNew (damage, GetFireRange (OppoItem.GetItemInfo ().fire_range),pos,OppoItem.GetItemInfo().item_sub_type,OppoItem.GetItemInfo().upgrade_freez_time);
				yield return new WaitForSeconds (0.2f);
			}
		}
	}

	private IEnumerator SetCanFire()
	{
		while(!canFire)
		{
			yield return new WaitForSeconds(FireRate);
			canFire = true;
		}
	}

	private float GetFireRange(float rangevalue)
	{
		// A range of 4 gives 1400, and a range of zero or less gives 350 × 6 = 2100.
		float firingrange = 350;
		if (rangevalue > 0) {
			firingrange = firingrange * rangevalue;
		} else {
			firingrange = firingrange*6;
		}
		return firingrange;
	}
}
