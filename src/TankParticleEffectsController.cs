using UnityEngine;

public class TankParticleEffectsController : MonoBehaviour 
{
    public ParticleSystem _ParticleSystem;
    // Use this for initialization
    void Start()
    {
        _ParticleSystem.Stop();
    }

    void HealthControllerDeathHook()
    {
    }

    /// <summary>
    /// Invoked by its name as the hit hook; it starts the smoke that Start stopped.
    /// </summary>
    void HealthControllerHitHook()
    {
        _ParticleSystem.Play();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
