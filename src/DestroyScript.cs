/*
 * Destroys its GameObject timeOut seconds after Awake; changing timeOut after that has no effect.
 */
using UnityEngine;


public class DestroyScript : MonoBehaviour {
    bool detachChildren;
    public float timeOut = 1.0f;
    void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }
    void DestroyNow()
    {
        if (detachChildren)
            transform.DetachChildren();
        DestroyObject(gameObject);
    }
}
