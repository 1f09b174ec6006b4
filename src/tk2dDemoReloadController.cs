using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour
{
	/// <summary>
	/// Restarts the currently loaded scene by index, discarding its runtime state.
	/// </summary>
	void Reload()
	{
		// Reload our current level to our last loaded level.
		Application.LoadLevel(Application.loadedLevel); 
	}
}
