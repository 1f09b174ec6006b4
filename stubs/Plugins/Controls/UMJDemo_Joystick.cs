// Stand-in of the joystick demo's UMJDemo_Joystick: the host sets the touch force and direction it reports.
using UnityEngine;

public class UMJDemo_Joystick : MonoBehaviour
{
    public float JSK_TouchForce;
    public Vector2 JSK_Direction;
}
