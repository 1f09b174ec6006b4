/*
 * Falls along its local down axis at a fixed speed and explodes once damage drains health.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    float speed = 15;
    public float health = 100;
    public GameObject explosion;

    private void Start()
    {
        GetComponent<Rigidbody>().velocity = transform.TransformDirection(0, -speed, 0);
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Reached by name through Projectile's SendMessage("Hit", damage).
    /// </summary>
    private void Hit(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }
    }
}
