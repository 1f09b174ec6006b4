using UnityEngine;

/// <summary>
/// Holds player health. TotalHealth keeps the starting Health as the maximum.
/// </summary>
public class HealthControllerPlayer : MonoBehaviour
{

    //// PUBLIC STUFF
    public float Health = 100;
    public GameObject obj;

    float TotalHealth;


    public GameObject healthBar;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // The value set in the inspector at start becomes the maximum.
        TotalHealth = Health;

    }

  

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {

    }

    public void getHitWithDamage(float damage)
    {
        Health -= damage;
        if (Health <= 0)
        {
            Destroy(gameObject);
        }
    }



	
}
