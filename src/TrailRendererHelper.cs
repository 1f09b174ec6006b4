/*
 * On each enable, sets the trail's time to zero for one frame and then restores the length read in
 * Awake, so earlier trail points are dropped. Without a TrailRenderer, it does nothing.
 */
using UnityEngine;
using System.Collections;

public class TrailRendererHelper : MonoBehaviour 
{
	protected TrailRenderer mTrail;
	protected float mTime;
	
	void Awake()
	{
		mTrail = gameObject.GetComponent<TrailRenderer>();
		if (null == mTrail)
		{
			return;
		}
		mTime = mTrail.time;
		
	}
	
	void OnEnable()
	{
		if (null == mTrail)
		{
			return;
		}
		StartCoroutine(ResetTrails());
	}
	
	IEnumerator ResetTrails()
	{
		mTrail.time = 0.0f;
		yield return new WaitForEndOfFrame();
		mTrail.time = mTime;
	}
}
