using UnityEngine;

/// <summary>
/// Keeps the start yaw and roll and takes only pitch from the camera-facing rotation.
/// </summary>
public class SpriteLookAt: MonoBehaviour
{
    private Quaternion start;

    // Use this for initialization
    void Start ()
    {
        start = this.transform.localRotation;
    }

    // Update is called once per frame
    void Update ()
    {
        // Facing opposite the camera's forward axis turns the sprite's forward toward the viewer.
        Quaternion q = Quaternion.LookRotation (-Camera.main.transform.forward, Camera.main.transform.up);
        q.eulerAngles = new Vector3 (q.eulerAngles.x, start.eulerAngles.y, start.eulerAngles.z);
        this.transform.localRotation = q;

    }
}
