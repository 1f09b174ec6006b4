using UnityEngine;

/// <summary>
/// All this does at the moment is create rotation for us.
/// </summary>
[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour 
{
	/// <summary>
	/// Degrees per second about the local up axis, applied every frame; zero holds it still.
	/// </summary>
	float spinSpeed = 0.0f;

	void Update()
	{
		// spin
		transform.Rotate( Vector3.up, spinSpeed * Time.deltaTime );
	}
		
	void SpinLeft()
	{
		spinSpeed = 4.0f;
	}

	void SpinRight()
	{
		spinSpeed = -4.0f;
	}
	
	void StopSpinning()
	{
		spinSpeed = 0.0f;
	}
}
