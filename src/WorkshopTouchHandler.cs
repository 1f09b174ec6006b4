using UnityEngine;

// The gun model in the garage workshop: a horizontal drag spins it about its up axis.
public class WorkshopTouchHandler : MonoBehaviour
{
    public Transform workShopCam;
    public float spinSpeed = 0.5f;

    void Update()
    {
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, -Input.GetTouch(0).deltaPosition.x * spinSpeed, 0f);
        }
    }

    public void enableTouchHandler()
    {
        enabled = true;
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
