using UnityEngine;

// The garage's player tank: once started it drives out of the garage; the body shakes while the engine idles.
public class MenuTankTrackScript : MonoBehaviour
{
    public static bool ShakeEnabled = false;
    public bool started = false;
    public Transform body;
    public float speed = 8f;
    public float shake = 0.02f;

    void Update()
    {
        if (started)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        if (ShakeEnabled)
        {
            body.localPosition = new Vector3(0f, Random.Range(-shake, shake), 0f);
        }
    }
}
