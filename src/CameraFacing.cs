/*
 * Keeps the object turned to the main camera's view plane every frame, with up taken from the
 * camera's rotated axis; unlike Billboard, reverseFace stays as configured.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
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
 
    void Awake ()
    {
        if (!referenceCamera) referenceCamera = Camera.main;
    }
 
    void Update()
    {               
        // With reverseFace false the forward axis points opposite the camera's view direction;
        // true points it the same way.
        Vector3 rotationPos = (transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back)); 
        Vector3 rotationTilt = referenceCamera.transform.rotation * GetAxis(axis);
 
        transform.LookAt(rotationPos, rotationTilt);
    }
}
