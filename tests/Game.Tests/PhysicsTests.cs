/*
 * Tests that drive the game's turret, enemy, missile, input, animation and effect scripts through
 * a hosted engine. Each test opens a World in a using block and builds objects with the Prefab,
 * EnemyAt and Turret helpers or World.Add. It then advances time with Engine.Step, Engine.Run or
 * World.RunUntil. Finally it asserts on transforms, on engine flags, or on spawned copies found by
 * their "Name(Clone)" names.
 */
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The scripts that move, hit and chase through the plain physics.
public class PhysicsTests
{
    /// <summary>
    /// Builds an engine prefab carrying a trigger sphere of the given radius. Later checks find its
    /// spawned copies by name, so the name passed here must match those lookups.
    /// </summary>
    static GameObject Prefab(string name, float radius)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<SphereCollider>().radius = radius;
        prefab.GetComponent<SphereCollider>().isTrigger = true;
        return prefab;
    }

    /// <summary>
    /// Places an enemy tagged "Enemy" with a 2×2×2 box collider at the given position. The
    /// explosion prefab may be null, as the missile test passes.
    /// </summary>
    static Enemy EnemyAt(Vector3 position, GameObject explosion)
    {
        GameObject go = new GameObject("Enemy");
        go.tag = "Enemy";
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        // Held in place: its push down its local Y is left to the rigidbody, which doesn't move it.
        go.AddComponent<Rigidbody>().isKinematic = true;
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.explosion = explosion;
        return enemy;
    }

    /// <summary>
    /// Builds a turret with a 30-unit trigger sphere and a pan → tilt → muzzle chain, where the
    /// muzzle sits 2 units along the tilt's local Z. The separate aim_pan → aim_tilt chain is what
    /// the first test compares against the game_pan chain.
    /// </summary>
    static T Turret<T>(GameObject projectile) where T : GunTurret
    {
        GameObject go = new GameObject("Turret");
        go.AddComponent<SphereCollider>().radius = 30;
        go.GetComponent<SphereCollider>().isTrigger = true;
        Transform Part(string name, Transform parent)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(parent, false);
            return t;
        }
        Transform pan = Part("game_pan", go.transform), tilt = Part("game_tilt", pan), muzzle = Part("muzzle", tilt);
        muzzle.localPosition = new Vector3(0, 0, 2);
        // Stays null until the Engine.Build callback runs and adds the component.
        T turret = null;
        // The component is added and all its fields are assigned inside one Engine.Build callback.
        Engine.Build(() =>
        {
            turret = go.AddComponent<T>();
            turret.game_pan = pan;
            turret.game_tilt = tilt;
            turret.aim_pan = Part("aim_pan", go.transform);
            turret.aim_tilt = Part("aim_tilt", turret.aim_pan);
            turret.muzzlePositions = new[] { muzzle };
            turret.projectile = projectile;
            turret.muzzleFire = Engine.Prefab("MuzzleFire");
            turret.reloadTime = 0.2f;
        });
        return turret;
    }

    [Fact]
    public void TurretLocksOnFiresAndKillsTheEnemy()
    {
        using var w = new World();
        GameObject projectile = Prefab("Projectile", 0.5f);
        projectile.AddComponent<Projectile>().damage = 50;
        GunTurret turret = Turret<GunTurret>(projectile);
        Enemy enemy = EnemyAt(new Vector3(8, 0, 25), Engine.Prefab("Explosion"));
        // A single 0.05 s step is enough for the enemy, 26 units away and inside the 30-unit
        // sphere, to become the target.
        Engine.Step(0.05f);
        Assert.Same(enemy.transform, turret.target);
        Engine.Run(0.1f);
        // The aim yaw is atan2(8, 25) ≈ 17.74°, which checks as 17.7 to one decimal.
        Assert.Equal(17.7f, turret.aim_pan.eulerAngles.y, 1);
        // The visible pan trails the aim after 0.1 s, so it is only bounded between 1° and the aim
        // angle.
        Assert.InRange(turret.game_pan.eulerAngles.y, 1f, 17.7f);
        Assert.NotNull(GameObject.Find("MuzzleFire(Clone)"));
        // Destroyed objects compare false, so this waits up to 3 s for the 50-damage shots to
        // remove the enemy.
        Assert.True(World.RunUntil(() => !enemy, 3f));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        // Shots with nothing to hit are gone at their range.
        Engine.Run(1.5f);
        Assert.Null(GameObject.Find("Projectile(Clone)"));
    }

    [Fact]
    public void GattlingTurretLightsItsMuzzlesAndMissileHomes()
    {
        using var w = new World();
        GameObject projectile = Prefab("Bullet", 0.5f);
        projectile.AddComponent<Projectile>().damage = 0;
        GameObject flash = new GameObject("Flash");
        Renderer fire = flash.AddComponent<Renderer>();
        GattlingTurret turret = null;
        // Turret is called inside this outer Build so that muzzlesFires is set within the same
        // build as the turret's other fields.
        Engine.Build(() =>
        {
            turret = Turret<GattlingTurret>(projectile);
            turret.muzzlesFires = new[] { fire };
        });
        // The muzzle renderer starts switched off and is only lit by firing.
        Assert.False(fire.enabled);
        Enemy enemy = EnemyAt(new Vector3(0, 0, 25), Engine.Prefab("Explosion"));
        Assert.True(World.RunUntil(() => fire.enabled, 3f));
        // This turret lights its renderers instead of spawning the MuzzleFire prefab.
        Assert.Null(GameObject.Find("MuzzleFire(Clone)"));

        // A free enemy heads down its local Y; the missile homes on it.
        Enemy runner = EnemyAt(new Vector3(-20, 0, 40), null);
        // Rotating 90° about X points local Y along world +Z, so heading down local Y means moving
        // toward −Z.
        runner.transform.rotation = Quaternion.Euler(90, 0, 0);
        runner.GetComponent<Rigidbody>().isKinematic = false;
        runner.GetComponent<Rigidbody>().useGravity = false;
        Missile missile = World.Add<Missile>("Missile");
        missile.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        missile.transform.position = new Vector3(-20, 0, 0);
        missile.target = runner.transform;
        Engine.Step(0.1f);
        // After one step the free rigidbody moves at 15 units per second along −Z, with gravity
        // off.
        Assert.Equal(new Vector3(0, 0, -15), runner.GetComponent<Rigidbody>().velocity);
        // The blast prefab is assigned after the first step, before the missile can reach its
        // target.
        missile.explosion = Engine.Prefab("Blast");
        // Waits up to 2 s for the missile to destroy itself on reaching the runner.
        Assert.True(World.RunUntil(() => !missile, 2f));
        Assert.NotNull(GameObject.Find("Blast(Clone)"));
    }

    [Fact]
    public void EscapeQuitsTheApplication()
    {
        using var w = new World();
        World.Add<SphereShooter>();
        Engine.Step(0.1f);
        // Holding Escape is not enough; the quit is only requested once the key is released.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.1f);
        Assert.False(Engine.QuitRequested);
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Step(0.1f);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OneFingerDragPansTheCamera()
    {
        using var w = new World();
        Camera cam = World.Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 10;
        World.Add<TouchToMove2>();
        Engine.SetTouches(new Touch { position = new Vector2(500, 300), phase = TouchPhase.Began });
        Engine.Step(0.1f);
        Engine.SetTouches(new Touch { position = new Vector2(464, 300), phase = TouchPhase.Moved });
        Engine.Step(0.1f);
        // 36 px at 10 units per 360 px half-height: the camera moves 1 unit the other way.
        Assert.Equal(1f, cam.transform.position.x, 3);
        // Calling with no touches clears them, and the camera keeps its panned position.
        Engine.SetTouches();
        Engine.Step(0.1f);
        Assert.Equal(1f, cam.transform.position.x, 3);
    }

    [Fact]
    public void TwoTouchesGivePinchDistanceAndTurnAngle()
    {
        using var w = new World();
        // Finger 1 moved by (−100, 100), so it was at (100, 100) before. That gives a previous
        // distance of √20000 ≈ 141.42 against the current 200, and a previous angle of 45° against
        // the current 90°.
        Engine.SetTouches(
            new Touch { fingerId = 0, position = new Vector2(0, 0), phase = TouchPhase.Stationary },
            new Touch { fingerId = 1, position = new Vector2(0, 200), deltaPosition = new Vector2(-100, 100), phase = TouchPhase.Moved });
        DetectTouchMovement.Calculate();
        Assert.Equal(200f, DetectTouchMovement.pinchDistance, 3);
        Assert.Equal(200f - Mathf.Sqrt(20000f), DetectTouchMovement.pinchDistanceDelta, 3);
        Assert.Equal(90f, DetectTouchMovement.turnAngle, 3);
        Assert.Equal(45f * Mathf.PI / 2, DetectTouchMovement.turnAngleDelta, 3);
        // With a single touch, the pinch distance is reported as 0.
        Engine.SetTouches(new Touch { position = Vector2.one, phase = TouchPhase.Moved });
        DetectTouchMovement.Calculate();
        Assert.Equal(0f, DetectTouchMovement.pinchDistance);
    }

    [Fact]
    public void SoldierDeathDuringARunIsStanding()
    {
        using var w = new World();
        Animator animator = World.Add<Animator>("Soldier");
        SoldierAnimScript soldier = animator.gameObject.AddComponent<SoldierAnimScript>();
        Engine.Step(0.1f);
        // After one step the soldier is running.
        Assert.Equal(SoldierAnimScript.A_RUN, animator.GetInteger("Anim"));
        // A sitting death requested while running is turned into a standing death.
        soldier.setAnimState(SoldierAnimScript.A_DEATHSITTING);
        Assert.Equal(SoldierAnimScript.A_DEATHSTANDING, animator.GetInteger("Anim"));
        // Once the soldier sits idle, the sitting death is kept as requested.
        soldier.setAnimState(SoldierAnimScript.A_SITIDLE);
        soldier.setAnimState(SoldierAnimScript.A_DEATHSITTING);
        Assert.Equal(SoldierAnimScript.A_DEATHSITTING, animator.GetInteger("Anim"));
    }

    [Fact]
    public void EffectsCleanUpAndFaceTheHQ()
    {
        using var w = new World();
        GameObject smoke = new GameObject("Smoke");
        ParticleEmitter emitter = smoke.AddComponent<ParticleEmitter>();
        smoke.AddComponent<ParticleAnimator>();
        smoke.AddComponent<SmokeScript>().timeOut = 0.5f;
        // Still emitting at 0.4 s, before the 0.5 s timeout.
        Engine.Run(0.4f, 0.1f);
        Assert.True(emitter.emit);
        Engine.Run(0.3f, 0.1f);
        // By 0.7 s the smoke object has been destroyed.
        Assert.False(smoke);

        TrailRenderer trail = World.Add<TrailRenderer>("Trail");
        trail.time = 2f;
        trail.gameObject.AddComponent<TrailRendererHelper>();
        // Adding the helper zeroes the trail time at once, and the time is restored to 2 after one
        // step.
        Assert.Equal(0f, trail.time);
        Engine.Step(0.1f);
        Assert.Equal(2f, trail.time);

        LookAtHQ look = World.Add<LookAtHQ>();
        look.HQ = new GameObject("HQ").transform;
        look.HQ.position = new Vector3(10, 0, 10);
        Engine.Step(0.1f);
        // The HQ lies at (10, 0, 10) from the origin, so the yaw is atan2(10, 10) = 45°.
        Assert.Equal(45f, look.transform.eulerAngles.y, 2);
    }
}
