/*
 * Pans the main camera with a one-finger drag, moving it opposite the finger so the view follows
 * it; lifting every finger clears the stored positions.
 */
using UnityEngine;

public class TouchToMove2 : MonoBehaviour
{
    private Vector2 oldTouchVector;
    private float oldTouchDistance;
    private Camera cam;

    Vector2?[] oldTouchPositions = {
        null,
        null
    };

    void Awake()
    {
        cam = Camera.main;
    }

    void Update()
    {
        if (Input.touchCount == 0)
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if (Input.touchCount == 1)
        {
            // A new touch only stores its position, so panning starts on the next frame without a
            // jump.
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null;
            }
            else
            {
                var newTouchPositions = Input.GetTouch(0).position;

                // Pixels become world units by orthographicSize / pixelHeight * 2: with size 5 and
                // height 1000, a 100-pixel drag moves the camera 1 unit.
                cam.transform.position +=
                    cam.transform.TransformDirection((oldTouchPositions[0].Value - newTouchPositions) * cam.GetComponent<Camera>().orthographicSize / cam.GetComponent<Camera>().pixelHeight * 2);

                oldTouchPositions[0] = newTouchPositions;
                oldTouchPositions[1] = null;
            }
        }
    }
}
