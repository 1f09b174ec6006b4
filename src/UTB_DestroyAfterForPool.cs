/*
 * Returns this object to PoolingSystem destroyDelay seconds after each enable, so every reuse from
 * the pool starts a new timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_DestroyAfterForPool : MonoBehaviour 
{
	public float destroyDelay = 5f;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnEnable () 
	{
		Invoke("DestroyThisObject",destroyDelay);
	}

	public void DestroyThisObject()
	{
		PoolingSystem.DestroyAPS (gameObject);
	}
}
