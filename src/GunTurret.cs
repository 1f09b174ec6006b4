/*
 * Aims and fires at the first Enemy-tagged object staying in its trigger, holding it until it
 * leaves. aim_pan and aim_tilt are helpers snapped straight at the target and reduced to pure yaw
 * and pitch; game_pan and game_tilt ease toward them. Each shot also pauses aiming briefly.
 * Without a target, the visible parts ease back to the starting rotations from Awake.
 */
using UnityEngine;

public class GunTurret : MonoBehaviour
{
    public GameObject muzzleFire;
    public GameObject projectile;
    public Transform[] muzzlePositions;
    public Transform target, game_tilt, game_pan, aim_tilt, aim_pan;
    public float reloadTime = 1.0f, turnSpeed = 5.0f, firePauseTime = 0.05f, errorAmount = 0.001f;
    protected float nextFireTime, nextMoveTime;
    protected Quaternion aim_pan_start, aim_tilt_start; 

    protected virtual void Awake()
    {
        // Pan start is kept in world space and tilt in local space, matching how Update blends
        // game_pan.rotation and game_tilt.localRotation.
        aim_pan_start = aim_pan.rotation;
        aim_tilt_start = aim_tilt.localRotation;
    }
    
    protected virtual void Update()
    {
    
        if (target)
        {
            if (Time.time >= nextMoveTime)
            {
                //bearing
                aim_pan.LookAt(target);
                Vector3 euler = aim_pan.eulerAngles;
                euler.x = 0.0f;
                euler.z = 0.0f;
                aim_pan.rotation = Quaternion.Euler(euler);
                
                //elevation
                aim_tilt.LookAt(target);
                Vector3 euler2 = aim_tilt.localEulerAngles;
                euler2.y = 0.0f;
                euler2.z = 0.0f;
                aim_tilt.localRotation = Quaternion.Euler(euler2);
            
                // Lerp by deltaTime times turnSpeed closes a fraction of the remaining gap each
                // frame, e.g. 0.02 s × 5 = 10%, so motion slows near the aim.
                game_pan.rotation = Quaternion.Lerp(game_pan.rotation, aim_pan.rotation, Time.deltaTime * turnSpeed);
                
                game_tilt.localRotation = Quaternion.Lerp(game_tilt.localRotation, aim_tilt.localRotation, Time.deltaTime * turnSpeed);
            }
            
            if (Time.time >= nextFireTime)
            {
                 FireProjectile();   
            }
        }
        else
        {
            game_pan.rotation = Quaternion.Lerp(game_pan.rotation, aim_pan_start, Time.deltaTime * turnSpeed);
            game_tilt.localRotation = Quaternion.Lerp(game_tilt.localRotation, aim_tilt_start, Time.deltaTime * turnSpeed);
        }
    }
    
    private void OnTriggerStay(Collider col)
    {
        if(target == null)
        {
	        if (col.gameObject.tag == "Enemy")
	        {
	            // The first shot after acquiring a target waits half the reload time, e.g. 0.5 s
	            // with the default 1.0.
	            nextFireTime = Time.time + reloadTime * 0.5f;
	            target = col.gameObject.transform;
	        }
        }
    }
    
    private void OnEnemyTargetDestroyed(GameObject sender)
    {
        target = null;
    }
    
    protected virtual void OnTriggerExit(Collider t)
    {
        // Only the current target leaving clears it; other enemies exiting are ignored.
        if(t.gameObject.transform == target)
        {
            target = null;
        }
    }
    
    protected virtual void FireProjectile()
    {
        nextFireTime = Time.time + reloadTime;
        nextMoveTime = Time.time + firePauseTime;
        
        foreach (Transform muzzlePosition in muzzlePositions)
        {
            Instantiate(projectile, muzzlePosition.position, muzzlePosition.rotation);
            Instantiate(muzzleFire, muzzlePosition.position, muzzlePosition.rotation);
        }
    }   
}
