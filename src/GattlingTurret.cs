/*
 * Extends GunTurret with renderer-based muzzle flashes instead of spawned muzzle-fire objects.
 * Flashes start hidden, are shown on each shot, and are hidden whenever the turret has no target,
 * checked after the base trigger-exit logic and after each base update.
 */
using UnityEngine;

public class GattlingTurret: GunTurret
{
    public Renderer[] muzzlesFires;

    // Use this for initialization
    void Start ()
    {
      
    }

    protected override void Awake()
    {
        base.Awake();
        
        foreach (Renderer fire in muzzlesFires)
        {
            fire.enabled = false;
        }
    }
    
    protected override void OnTriggerExit(Collider t)
    {
        base.OnTriggerExit(t);
        
        if(target == null)
        {
            foreach (Renderer fire in muzzlesFires)
            {
                fire.enabled = false;
            }
        }
    }
    
    protected override void Update()
    {
        base.Update();
        
        if(target == null)
        {
            foreach (Renderer fire in muzzlesFires)
            {
                fire.enabled = false;
            }
        }
    }

    /// <summary>
    /// Replaces base firing: same timers, no muzzleFire instances, so flashes stay visible between
    /// shots while a target is held.
    /// </summary>
    protected override void FireProjectile()
    {
        foreach (Renderer fire in muzzlesFires)
        {
            fire.enabled = true;
        }
        
        nextFireTime = Time.time + reloadTime;
        nextMoveTime = Time.time + firePauseTime;
        
        foreach (Transform muzzlePosition in muzzlePositions)
        {
            Instantiate(projectile, muzzlePosition.position, muzzlePosition.rotation);
        }
    }
}
