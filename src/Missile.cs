using UnityEngine;

public class Missile: MonoBehaviour
{
    public Transform target;
    private float dist = 0;
    private float range = 50;
    private float speed = 40;
    public GameObject explosion;

    void Start ()
    {

    }

    void Update ()
    {

        // The distance travelled is counted only while a target exists. At speed 40 the missile
        // reaches range 50 after 1.25 s.
        if (target) {
            transform.Translate (Vector3.forward * Time.deltaTime * speed);
            dist += Time.deltaTime * speed;
            if (dist >= range) {
                Destroy (this.gameObject);
            }
        }

        // Steers toward the target every frame. A missile without a target is destroyed.
        if (target) {
            transform.LookAt (target);
        } else {
            Destroy (this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider collider) {
        // Any tagged enemy triggers the explosion, which is placed at the target's position, or at
        // the touched enemy's once the target is gone.
        if (collider.gameObject.tag == "Enemy")
        {
            Transform at = target ? target : collider.transform;
            Instantiate (explosion, at.position, at.rotation);
            target = null;
            Destroy(this.gameObject);   
        }
    }
}
