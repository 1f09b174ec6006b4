using UnityEngine;

/// <summary>
/// This script automatically removes the explosion gameObject after a timeout.
/// </summary>
public class explosionScript : MonoBehaviour
{

    /// <summary>
    /// How long before we destroy the particles automatically?
    /// </summary>
    public float timeOut = 1f;

    /// <summary>
    /// Will this script detach the children before destroying the object?
    /// </summary>
    private bool detachChildren = false;

    void Awake()
    {
        // Cancelling first keeps exactly one pending destroy even if Awake is reached again.
        this.CancelInvoke("DestroyNow");
        this.Invoke("DestroyNow", this.timeOut);
    }

    void DestroyNow()
    {
        // Always false here, so children are destroyed together with the explosion.
        if (this.detachChildren)
        {
            this.transform.DetachChildren();
        }

        DestroyObject(gameObject);
    }
}
