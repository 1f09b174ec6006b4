using UnityEngine;

/// <summary>
/// Marker object of the tutorial's turret turning hints; the tutorial hides it once the hints are passed.
/// </summary>
public class Tank3DTurretRotationMonitor : MonoBehaviour {
}
