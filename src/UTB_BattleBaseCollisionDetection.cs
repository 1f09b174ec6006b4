using UnityEngine;


/// <summary>
/// Detects Collision Of bullets or any other damageable object on Battle base 
/// </summary>
public class UTB_BattleBaseCollisionDetection : MonoBehaviour {
	
	
	/// <summary>
	/// Init
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
	}
	
	/// <summary>
	/// Called when a collision begins.
	/// </summary>
	/// <param name='collision'>Collision data</param>
	void OnCollisionEnter(Collision collision)
	{
		// Only objects tagged "Fire" are considered.
		if(collision.gameObject.tag=="Fire")
		{

		}
	}
}
