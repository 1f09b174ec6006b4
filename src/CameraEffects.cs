using UnityEngine;

/// <summary>
/// Camera effects of the Tank3D scenes: the same zoom and shakes as UTB_CameraEffect, under the
/// name the shells look for on the main camera.
/// </summary>
public class CameraEffects : UTB_CameraEffect {
}
