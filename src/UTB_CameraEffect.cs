/*
 * Switches the camera between a wide view and a zoomed view, and plays short shake effects. Each
 * changeZoom call flips isZoomed and raises the static OnZoomChanged with the new state. It then
 * tweens myCamera's local position and, through iTween's onupdate callback into updateField, its
 * field of view. Start must run first so the camera's field of view matches zoomField. The shake
 * methods act on this component's own object, not on myCamera.
 */
using System;
using UnityEngine;

public class UTB_CameraEffect : MonoBehaviour {
	/// <summary>
	/// The field of view is 60 when wide and 30 when zoomed.
	/// </summary>
	private const float zoomFieldMax = 60,zoomFieldMin = 30;
	private const float zoom_y = 2,zoom_z=12;
	private const float zoomTime = 3f;
	/// <summary>
	/// This holds the current field of view, so a toggle made during a running tween starts from
	/// the value already reached.
	/// </summary>
	private float zoomField = zoomFieldMax;

	private bool isZoomed = false;

	public GameObject myCamera;
	public GameObject zoomSprite;

    public static System.Action<bool> OnZoomChanged;

	void Start () {
		zoomField = zoomFieldMax;
		myCamera.GetComponent<Camera>().fieldOfView = zoomField;
	}


	public void changeZoom()
	{
		if (isZoomed) 
		{
			isZoomed = false;
            if (OnZoomChanged != null)
            {
                OnZoomChanged(isZoomed);
            }
            // The move takes 3 seconds but the field-of-view tween takes 1.5 seconds, so the view
            // settles before the camera stops moving.
            iTween.MoveTo(myCamera, iTween.Hash("position", new Vector3(0f,0f,0f), "islocal", true, "time", zoomTime));
			iTween.ValueTo (gameObject, iTween.Hash ("from", zoomField, "to", zoomFieldMax, "onupdate", "updateField", "time", 1.5f));
            
        } 
		else 
		{
			isZoomed = true;
            if (OnZoomChanged != null)
            {
                OnZoomChanged(isZoomed);
            }
            iTween.MoveTo (myCamera, iTween.Hash ("position",new Vector3 (0f, zoom_y, zoom_z), "islocal", true, "time", zoomTime));
			iTween.ValueTo (gameObject, iTween.Hash ("from", zoomField, "to", zoomFieldMin, "onupdate", "updateField", "time", 1.5f));
		}
	}


	/// <summary>
	/// iTween calls this by name through "onupdate", so renaming it stops the field-of-view tween
	/// from having any effect.
	/// </summary>
	private void updateField(float newField)
	{
		zoomField = newField;
		myCamera.GetComponent<Camera>().fieldOfView = zoomField;
	}

	private void delyaedSprite()
	{
	}


	#region ***** Camera Shake Effect when tank weapon system fires ************

	/// <summary>
	/// The three shake methods differ only in strength: the gun uses 0.05 shake for 0.1 s, fire
	/// uses 0.2 shake and 0.5 rotation for 0.5 s, and a hit uses 0.5 shake and 0.8 rotation for 0.8
	/// s.
	/// </summary>
	public void fireShakeCamera()
	{
		float shakeAmount = 0.2f;
		float rotateAmount = 0.5f;
		float time = 0.5f;
		iTween.ShakePosition (gameObject, new Vector3 (shakeAmount, shakeAmount, shakeAmount), time);
		iTween.ShakeRotation (gameObject, new Vector3 (rotateAmount, rotateAmount, rotateAmount), time);
	}
	public void fireShakeCameraForGun()
	{
		float shakeAmount = 0.05f;
		float rotateAmount = 0.05f;
		float time = 0.1f;
		iTween.ShakePosition (gameObject, new Vector3 (shakeAmount, shakeAmount, shakeAmount), time);
		iTween.ShakeRotation (gameObject, new Vector3 (rotateAmount, rotateAmount, rotateAmount), time);
	}

	public void hitShakeCamera()
	{
		float shakeAmount = 0.5f;
		float rotateAmount = 0.8f;
		float time = 0.8f;
		
		iTween.ShakePosition (gameObject, new Vector3 (shakeAmount, shakeAmount, shakeAmount), time);
		iTween.ShakeRotation (gameObject, new Vector3 (rotateAmount, rotateAmount, rotateAmount), time);
	}
	

	#endregion
}
