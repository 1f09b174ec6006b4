/*
 * Moves along its forward axis at speed, is removed after travelling range units, and on touching
 * an Enemy-tagged collider sends it a Hit message carrying damage.
 */
using UnityEngine;

public class Projectile: MonoBehaviour
{
    public float speed = 50;
    public float range = 50;
    public float damage = 1;
    private float currentDistance = 0;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        transform.Translate (Vector3.forward * Time.deltaTime * speed);
        currentDistance += Time.deltaTime * speed; 
        if(currentDistance >= range)
        {
            // When parented, the parent object is destroyed with it, taking any siblings too.
            if(transform.parent)
            {
                Destroy(transform.parent.gameObject);
            }
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Enemy")
        {
            Destroy(this.gameObject);
            c.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
        }
    }

}
