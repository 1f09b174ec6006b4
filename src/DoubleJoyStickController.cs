/*
 * Turns two on-screen joysticks into TankController calls every frame: one stick turns the turret,
 * the other drives the hull or sets it idle.
 */
using UnityEngine;

public class DoubleJoyStickController : MonoBehaviour {

	public UMJDemo_Joystick TankControlJoyStick;
	public UMJDemo_Joystick TurretControlJoyStick;
	public TankController Tank;

    private const float touchForce = 20.0f;
    private const float touchX = 60.0f;
    private const float touchY = 50.0f;

    private const float touchForceTurret = 30.0f;
    private const float touchXTurret = 30.0f;

	// Update is called once per frame
	void Update () {

        // A turret turn needs a push harder than 30 and a sideways offset beyond 30 either way;
        // otherwise the turret keeps its heading.
        if (TurretControlJoyStick.JSK_TouchForce > touchForceTurret)
        {
            if (TurretControlJoyStick.JSK_Direction.x > touchXTurret)
            {
                Tank.turnTurretRight();
            }
            else if (TurretControlJoyStick.JSK_Direction.x < -touchXTurret)
            {
                Tank.turnTurretLeft();
            }
        }

		if (TankControlJoyStick.JSK_TouchForce < touchForce) // no movement detected from pointers
		{
			Tank.setIdle ();
		}

		else
		{
            // The four checks are independent, so a diagonal push such as y 70, x 80 calls both
            // moveForward and moveRight in the same frame.
            if (TankControlJoyStick.JSK_Direction.y > touchY)
			{
				Tank.moveForward ();
			}

            if (TankControlJoyStick.JSK_Direction.y < -touchY)
			{
				Tank.moveBackward ();
			}

            if (TankControlJoyStick.JSK_Direction.x > touchX)
			{
				Tank.moveRight ();
			}

            if (TankControlJoyStick.JSK_Direction.x < -touchX)
			{
				Tank.moveLeft ();
			}        
		}

	}

}
