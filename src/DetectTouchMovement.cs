using UnityEngine;

/// <summary>
/// Detects the touch movement for pinching and rotation
/// </summary>
public class DetectTouchMovement : MonoBehaviour
{
	// The rotation angle is multiplied by this ratio.
	private const float pinchTurnRatio = Mathf.PI / 2;

	// The minimum angle to rotate.
	private const float minTurnAngle = 0;

	// The distance change is multiplied by this ratio
	private const float pinchRatio = 1;

	// The minimum distance change to pinch.
	private const float minPinchDistance = 0;

	// The distance change is multiplied by this ratio
	private const float panRatio = 1;

	// The minimum distance change to pan.
	private const float minPanDistance = 0;

	// The angle in degrees between two pinch or pan touches compared to last frame.
	public static float turnAngleDelta;

	// The current angle in degrees between two pinch or pan touches.
	public static float turnAngle;

	// The distance between two pinch or pan touches compared to last frame.
	public static float pinchDistanceDelta;

	// The current distance between two pinch or pan touches.
	public static float pinchDistance;

	/// <summary>
	/// Calculates pinch and rotation deltas.
	/// </summary>
	public static void Calculate()
	{
		// Default Values
		pinchDistance = pinchDistanceDelta = 0;
		// The values are reset every call, so callers see zero on any frame without a two-finger
		// move.
		turnAngle = turnAngleDelta = 0;


		// Process two fingers
		if (Input.touchCount == 2)
		{

			Touch touch0 = Input.touches[0];						//Get finger1
			Touch touch1 = Input.touches[1];						//Get finger2

			// Check For Phase Move
			if (touch0.phase == TouchPhase.Moved ||
				touch1.phase == TouchPhase.Moved)
			{
				// Pinch
				// Distance between touches this frame.
				pinchDistance = Vector2.Distance(touch0.position,
												 touch1.position);

				// Distance between touches last frame.
				float prevDistance = Vector2.Distance(touch0.position - touch0.deltaPosition,
													  touch1.position - touch1.deltaPosition);

				// amount of change.
				pinchDistanceDelta = pinchDistance - prevDistance;

				// if it is greater than a minimum threshold, it's a pinch
				if (Mathf.Abs(pinchDistanceDelta) > minPinchDistance)
				{
					// The thresholds are 0, so any nonzero change is scaled, and pinchRatio 1
					// leaves it unchanged.
					pinchDistanceDelta *= pinchRatio;
				}
				else
				{
					// Only an exact zero change reaches this branch, and the current distance is
					// cleared along with it.
					pinchDistance = pinchDistanceDelta = 0;
				}


				// Rotation
				// Angle between touches this frame
				turnAngle = Angle(touch0.position, touch1.position);

				// Angle between touches last frame
				float prevTurn = Angle(touch0.position - touch0.deltaPosition,
									   touch1.position - touch1.deltaPosition);

				// Amount of change
				turnAngleDelta = Mathf.DeltaAngle(prevTurn,
												  turnAngle);

				// if it is greater than a minimum threshold, it's a rotation
				if (Mathf.Abs(turnAngleDelta) > minTurnAngle)
				{
					// The delta is scaled by pi/2 (about 1.57), so a 10 degree twist reports about
					// 15.7.
					turnAngleDelta *= pinchTurnRatio;
				}
				else
				{
					turnAngle = turnAngleDelta = 0;
				}
			}
		}
	}

	/// <summary>
	/// Calculates Angle(in degrees) between two positions.
	/// </summary>
	static float Angle(Vector2 pos1,
					   Vector2 pos2)
	{
		// The angle is measured from finger 0 to finger 1, so swapping the fingers shifts the
		// result by 180 degrees.
		Vector2 from = pos2 - pos1;
		Vector2 to = new Vector2(1, 0);

		// Vector2.Angle returns an unsigned 0 to 180 value. The cross-product sign below extends
		// it to 0 to 360.
		float result = Vector2.Angle(from, to);
		Vector3 cross = Vector3.Cross(from, to);

		// A positive z means the vector points below the x axis. For example, (0,1) stays 90,
		// while (0,-1) gives a z of 1 and becomes 270.
		if (cross.z > 0)
		{
			result = 360f - result;
		}

		return result;
	}
}
