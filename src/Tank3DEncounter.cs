using UnityEngine;
using System;

/// <summary>
/// Trigger zone of the first mission: tells the tutorial its id when the player tank drives in.
/// </summary>
public class Tank3DEncounter : MonoBehaviour {
	public int id;
	public static Action<int> OnTankEncounter;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("PlayerTank") && OnTankEncounter != null)
		{
			OnTankEncounter(id);
		}
	}
}
