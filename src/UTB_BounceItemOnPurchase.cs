using UnityEngine;


/// <summary>
/// Class for Store control script - mostly Ping pong animation
/// </summary>
public class UTB_BounceItemOnPurchase : MonoBehaviour
{
	
	/// <summary>
	/// Fields for the ping-pong bounce animation.
	/// </summary>
	Vector3 tempVector1;
	
	public float time = 0.5f ;
	float x;
	float y;
	float z;
	
	
		
		
	/// <summary>
	/// Init
	/// </summary>
	void Start ()
	{

	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Cancels the ping pong movement.
	/// </summary>
	public void CancelPingPongMovement(){
	}
		
}
