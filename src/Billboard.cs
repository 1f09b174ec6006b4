/*
 * Turns the object toward the main camera each frame, then keeps only the pitch of that turn.
 * Update aims the forward axis against the camera's view, or along it when the camera is behind.
 * LateUpdate runs afterwards, keeps the resulting local x angle and restores the y and z angles
 * stored in Awake.
 */
using System;
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public enum Axis { up, down, left, right, forward, back }
    public Vector3 GetAxis(Axis refAxis)
	{
		switch (refAxis)
		{
			case Axis.down: return Vector3.down;
			case Axis.forward: return Vector3.forward;
			case Axis.back: return Vector3.back;
			case Axis.left: return Vector3.left;
			case Axis.right: return Vector3.right;
		}
		
		return Vector3.up;
	}
 
    private Camera referenceCamera;
    public bool reverseFace = false;
    public Axis axis = Axis.up;
    private Quaternion local;
    void Awake ()
    {
        if (!referenceCamera) referenceCamera = Camera.main;
        local = transform.localRotation;
    }
 
    void LateUpdate()
    {
        Quaternion q = transform.localRotation;
        Vector3 e = q.eulerAngles;
        e.Set(q.eulerAngles.x, local.eulerAngles.y, local.eulerAngles.z);
        transform.localRotation = Quaternion.Euler(new Vector3(q.eulerAngles.x, local.eulerAngles.y, local.eulerAngles.z));
    }
 
    void Update()
    {       
        Vector3 targetPos = referenceCamera.transform.position - transform.position;
        targetPos.Normalize();
        float d = Vector3.Dot(targetPos, transform.forward);
        // A negative dot product means the camera lies behind the object's forward side, so
        // reverseFace is recomputed every frame.
        if (d < 0)
		{
			reverseFace = true;
		}
		else
		{
			reverseFace = false;
		}
		
        // LookAt aims forward at position plus the camera's back vector, so forward becomes the
        // negated camera forward, or the camera forward when reversed.
        Vector3 rotationPos = (transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back)); 
        Vector3 rotationTilt = referenceCamera.transform.rotation * GetAxis(axis);
 
        transform.LookAt(rotationPos, rotationTilt);
    }
}
