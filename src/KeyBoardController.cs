/*
 * Polls keys each frame into a TankController: Space fires once per press, while A/D turn the
 * turret and the arrows drive while held.
 */
using UnityEngine;

public class KeyBoardController : MonoBehaviour {

	public TankController Tank;

	private void Update() {

		if(Input.GetKeyDown(KeyCode.Space)){
			Tank.fireRocket();
		}

		if(Input.GetKey(KeyCode.A)){
			Tank.turnTurretLeft();
		}

		if(Input.GetKey(KeyCode.D)){
			Tank.turnTurretRight();
		}

		// This runs before the held-key checks, so releasing one arrow while another is still held
		// leaves torque set.
		if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)){
			Tank.setIdle();
		}

		if(Input.GetKey(KeyCode.UpArrow)){
			Tank.moveForward();
		}
		if(Input.GetKey(KeyCode.DownArrow)){
			Tank.moveBackward();
		}

		if(Input.GetKey(KeyCode.RightArrow)){
			Tank.moveRight();
		}
		if(Input.GetKey(KeyCode.LeftArrow)){
			Tank.moveLeft();
		}
	}
}
