// Stand-in of the on-screen joystick plug-in's CNJoystick: the host moves and lifts it, it raises its events.
using System;
using UnityEngine;

public class CNJoystick : MonoBehaviour
{
    public event Action<Vector3> JoystickMovedEvent;
    public event Action FingerLiftedEvent;

    // The direction is clamped to length 1, as the stick's travel is.
    public void Move(Vector3 direction)
    {
        if (direction.magnitude > 1f) direction = direction.normalized;
        if (JoystickMovedEvent != null) JoystickMovedEvent(direction);
    }

    public void Lift()
    {
        if (FingerLiftedEvent != null) FingerLiftedEvent();
    }
}
