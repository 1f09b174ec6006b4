/*
 * Drives one dragon enemy through grounded idling and wandering, reactions to being hit or
 * alerted, ground and air attacks, and death, reporting each stage to a DragonsSceneBehaviour
 * found at Start. Start registers the dragon and caches the Player-tagged transform, and Update
 * relies on both. GotHit and GotAlerted each pick one reaction from the flags isGroundToAir,
 * isRunner, isGrounded, isAttacking and canHit, with the first matching branch winning. Pending
 * attacks, idling and wandering all run as coroutines, so the StopAllCoroutines calls scattered
 * through the class cancel whatever was scheduled, including any pending PlayerHit.
 */
using System;
using UnityEngine;
using System.Collections;

public class DragonController : MonoBehaviour
{
    public Animator anim;
    public Vector3 flightPos;
    public bool isGrounded;
    public bool isFireBreather = true;
    public float walkThreshold = 10;
    private bool isAttacking;
    private bool canHit;
    public bool isDead;
    public bool isHit;
    public float groundDistanceFromPlayerLim = 30f;
    public float delayAfterAttack = 5;

    private Vector3 lastPos;

    private Transform player;
    public ParticleSystem fire;
    public bool isRunner;
    private bool isRunningAway;
    public Transform runAwayPos;
    public bool isGroundToAir;
    public bool isBackInAir = true;
    public float groundToAirTransitionDelay;
    private bool isAlert;
    private bool isFirring;

    private DragonsSceneBehaviour mainController;
    public float startMoveDelay;

    // Use this for initialization
    void Awake()
    {
        // Grounded dragons start with this object's Animator disabled; groundToAirTransition
        // enables it again once the dragon is airborne.
        if (isGrounded)
        {
            GetComponent<Animator>().enabled = false;
            anim.Play("idle");
        }

        // The flame stays paused until dragonBreath plays it.
        fire.Pause();
    }

    void Start()
    {
        Debug.Log("Dragon controller : " + transform.name);
        // FindObjectOfType returns null when no DragonsSceneBehaviour exists, so RegisterDragon
        // would then throw.
        mainController = FindObjectOfType<DragonsSceneBehaviour>();
        mainController.RegisterDragon(this);
        player = GameObject.FindGameObjectWithTag("Player").transform;
        lastPos = transform.position;
        if (isGrounded)
        {
            StartCoroutine(idle());
            // Random wandering starts only once the store tutorial flag is set; idling runs
            // regardless.
            if (PreferenceManager.getStoreTutorialShown())
                StartCoroutine(randomMoveGround());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead) return;
        if (isGrounded)
        {
            // Compares this frame's movement with walkThreshold scaled by frame time, which
            // amounts to a speed test: with walkThreshold 10 at 60 fps (deltaTime about 0.0167),
            // moving more than about 0.167 units in a frame counts as walking.
            if (Vector3.Distance(transform.position, lastPos) > walkThreshold * Time.deltaTime)
            {
                anim.SetBool("IsWalking", true);
            }
            else
            {
                anim.SetBool("IsWalking", false);
            }
            // canHit latches true inside GroundAttack, so getting close to the player triggers
            // only one attack from here. Disabling the agent stops the chase.
            if (!canHit && Vector3.Distance(transform.position, player.position) < groundDistanceFromPlayerLim)
            {
                GetComponent<NavMeshAgent>().enabled = false;
                mainController.StartSlowMotion(0, 0.5f);
                GroundAttack();
            }
        }

        lastPos = transform.position;
    }

    /// <summary>
    /// Clearing isHit at the start of each dive means a hit from an earlier dive no longer spares
    /// the player in PlayerHit.
    /// </summary>
    void DiveStart()
    {
        Constants.FlyingDragonAttackStart = true;
        if (anim != null)
            anim.SetTrigger("SwoopStart");
        mainController.StartSlowMotion(2f, 0.5f);
        if (isHit) isHit = false;
    }

    void DiveEnd()
    {
        if (anim != null)
            anim.SetTrigger("SwoopEnd");
        isFirring = false;
        isHit = false;
        mainController.AirAttackEnded();
        // isBackInAir becomes true again only after delayAfterAttack seconds.
        Invoke("WaitAfterAttack", delayAfterAttack);
    }

    void StartAttack()
    {
        if (anim != null)
        {
            // Fire breathers burn the player 2.5 s later through dragonBreath; biters flag a bite
            // death and trigger FlyAttack after 1 s.
            if (isFireBreather)
            {
                isFirring = true;
                anim.SetTrigger("FlyBreath");
                StartCoroutine(dragonBreath(2, 0.5f));
            }
            else
            {
                Constants.isDeadByBite = true;
                StartCoroutine(AttackAfterDelay());
            }
        }
    }

    IEnumerator AttackAfterDelay()
    {
        yield return new WaitForSeconds(1f);
        anim.SetTrigger("FlyAttack");
    }

    void WaitAfterAttack()
    {
        isBackInAir = true;
    }

    public void PlayDeathAnim()
    {
        mainController.OnDragonDeath();
        // Stopping coroutines cancels any pending dragonBreath or attackHitAfterDelay, so a dying
        // dragon cannot still end the game. isDead then blocks Update, GotHit, GotAlerted and the
        // idle loop.
        StopAllCoroutines();
        anim.SetBool("IsDead", true);

        if (isGrounded)
        {
            anim.SetTrigger("GroundDie");
            GetComponent<NavMeshAgent>().enabled = false;
        }
        else
        {
            anim.SetTrigger("FallDown");
            mainController.AirAttackEnded();
        }
        isDead = true;
    }

    IEnumerator idle()
    {
        // Each pass waits 5 to 15 s and then plays one of two idles with roughly even odds. The
        // loop ends at the next check once the dragon is attacking, dead or airborne.
        while (isGrounded && !isAttacking && !isDead)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 15f));
            if (UnityEngine.Random.Range(0f, 100f) > 50f)
            {
                anim.SetTrigger("GroundIdle1");
                Methods.playSound(Constants.getAudioFromContainer("DragonIdle"));
            }
            else
            {
                anim.SetTrigger("GroundIdle2");
                Methods.playSound(Constants.getAudioFromContainer("DragonScream"));
            }
        }
    }

    void GotHit()
    {
        if (isDead) return;
        // The first hit alerts the other dragons through the scene controller. AlertDragon sets
        // the same isAlert flag, so each dragon alerts at most once.
        if (!isAlert)
        {
            isAlert = true;
            mainController.AlertAll(this);
        }
        //Low Level: Transition to air
        if (isGroundToAir && isGrounded)
        {
            // isGrounded is cleared before the transition so that Update and later calls treat the
            // dragon as airborne. The return skips the airborne isHit block below.
            isGrounded = false;
            StopAllCoroutines();
            StartCoroutine(groundToAirTransition());
            return;
        }
        else if (isGrounded && isRunner)
        {
            // A runner that is already fleeing only replays the hit animation.
            if (isRunningAway)
            {
                anim.SetTrigger("GroundGotHit");
                return;
            }
            StopAllCoroutines();
            isRunningAway = true;
            anim.SetTrigger("GroundGotHit");
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.Stop();
            // The flee destination is set only when the game tutorial flag is on and the agent is
            // enabled.
            if (PreferenceManager.getGameTutorialShowin()
                && agent && agent.enabled)
                agent.SetDestination(runAwayPos.position);
        }
        else if (!isGrounded && isRunner)
        {
            if (isRunningAway)
            {
                return;
            }
            StopAllCoroutines();
            isRunningAway = true;
            GetComponent<Animator>().enabled = false;
            // An airborne runner drops animation and is tweened 10000 units straight ahead over 4
            // seconds.
            LeanTween.move(gameObject, transform.position + gameObject.transform.forward * 10000, 4f);
        }
            //Chase the player
        else if (isGrounded && !isAttacking)
        {
            // The first hit on a grounded non-runner starts the chase. isAttacking also ends the
            // idle and randomMoveGround loops.
            isAttacking = true;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            anim.SetTrigger("GroundGotHit");
            agent.Stop();
            Constants.FireDragonAttackStart = true;
            if (agent && agent.enabled)
                agent.SetDestination(player.position);
        }
        else if (isGrounded && isAttacking && canHit)
        {
            // The dragon has already attacked: the current flame is cancelled and a new ground
            // attack is scheduled 5 s later.
            fire.Stop();
            StopAllCoroutines();
            StartCoroutine(GroundAttackAfterDelay(5));
            mainController.StartSlowMotion(0, 0.5f);
            anim.SetTrigger("GroundGotHit");
        }//slow down the dragon movement and attack the player
        else if (isGrounded && isAttacking && !canHit)
        {
            // The dragon is chasing but has not attacked yet: it pauses and targets the player
            // again after 0.5 s.
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            anim.SetTrigger("GroundGotHit");
            agent.Stop();
            StartCoroutine(RestartMovingAfterDelay(.5f, agent));
        }
        //If not grounded
        if (!isGrounded)
        {
            // isHit spares the player in PlayerHit. While breathing fire, stopping coroutines
            // cancels the dragonBreath call that would otherwise end the game.
            isHit = true;
            if (isFirring)
            {
                fire.Stop();
                StopAllCoroutines();
            }
        }
    }

    void GotAlerted()
    {
        // Mirrors GotHit without hit animations, without the fire-attack flag and without setting
        // isHit. The chase restart here waits 5 s instead of 0.5 s.
        if (isDead) return;
        //Low Level: Transition to air
        if (isGroundToAir && isGrounded)
        {
            isGrounded = false;
            StopAllCoroutines();
            StartCoroutine(groundToAirTransition());
            return;
        }
        else if (isGrounded && isRunner)
        {
            if (isRunningAway)
            {
                return;
            }
            StopAllCoroutines();
            isRunningAway = true;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.Stop();
            if (PreferenceManager.getGameTutorialShowin()
                && agent && agent.enabled)
                agent.SetDestination(runAwayPos.position);
        }
            //Chase the player
        else if (isGrounded && !isAttacking)
        {
            isAttacking = true;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.Stop();
            if (agent && agent.enabled)
                agent.SetDestination(player.position);
        }
        else if (isGrounded && isAttacking && canHit)
        {
            fire.Stop();
            StopAllCoroutines();
            StartCoroutine(GroundAttackAfterDelay(5));
            mainController.StartSlowMotion(0, 0.5f);
        }//slow down the dragon movement and attack the player
        else if (isGrounded && isAttacking && !canHit)
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.Stop();
            StartCoroutine(RestartMovingAfterDelay(5, agent));
        }
    }

    IEnumerator groundToAirTransition()
    {
        // Timeline: wait groundToAirTransitionDelay, start flyBegin, destroy the agent, wait 2 s,
        // tween to flightPos over 5 s while rotating level over 4 s, then after 5 s enable the
        // Animator. The whole transition takes the delay plus 7 s.
        yield return new WaitForSeconds(groundToAirTransitionDelay);
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        anim.Play("flyBegin");
        Destroy(agent);
        yield return new WaitForSeconds(2);
        LeanTween.moveLocal(gameObject, flightPos, 5);
        LeanTween.rotateLocal(gameObject, Vector3.zero, 4);
        yield return new WaitForSeconds(5);
        GetComponent<Animator>().enabled = true;
        isBackInAir = true;
    }

    private void PlayerHit()
    {
        // The player is killed unless the dragon was hit during this attack.
        if (!isHit)
        {
            Constants.isGameOver = true;
            mainController.controlScript.isZoomed = false;
            mainController.LevelWinFailPrefab.SetActive(true);
        }

    }

    IEnumerator GroundAttackAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // isAttacking is set again before attacking so that the idle and wander loops stay off.
        isAttacking = true;
        GroundAttack();
    }

    IEnumerator RestartMovingAfterDelay(float delay, NavMeshAgent agent)
    {
        yield return new WaitForSeconds(delay);
        // The agent may already be gone, for example after groundToAirTransition destroys it.
        if (agent != null)
        {
            agent.Stop();
            agent.SetDestination(player.position);
        }
    }

    void GroundAttack()
    {
        // Setting canHit here latches the proximity check in Update and routes later hits to the
        // delayed re-attack branch.
        canHit = true;
        if (isFireBreather)
        {
            anim.SetTrigger("GroundBreath");
            StartCoroutine(dragonBreath(2, 0.5f));
        }
        else
        {
            // Chooses between two claw animations with about even odds; either way the hit lands 1
            // s later.
            if (UnityEngine.Random.Range(0f, 100f) > 50f)
            {
                anim.SetTrigger("GroundAttack1");
                StartCoroutine(attackHitAfterDelay(1f));
            }
            else
            {
                anim.SetTrigger("GroundAttack2");
                StartCoroutine(attackHitAfterDelay(1f));
            }
            Methods.playSound(Constants.getAudioFromContainer("DragonClaw"));
        }
    }

    IEnumerator dragonBreath(float time, float delay)
    {
        // With the (2, 0.5) arguments used in this class, the flame starts after 0.5 s and
        // PlayerHit runs 2.5 s after the call. The achievement unlock happens just before
        // PlayerHit and does not depend on its result.
        yield return new WaitForSeconds(delay);
        fire.Play();
        Methods.playSound(Constants.getAudioFromContainer("DragonFire"));
        yield return new WaitForSeconds(time);
        PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        PlayerHit();
        fire.Stop();
    }

    IEnumerator randomMoveGround()
    {
        yield return new WaitForSeconds(startMoveDelay);
        // Each pass heads 50 to 80 units forward and then waits 10 to 30 s. The loop condition is
        // checked only after each wait.
        while (isGrounded && !isAttacking)
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.Stop();
            if (agent && agent.enabled)
                agent.SetDestination(transform.position + transform.forward * UnityEngine.Random.Range(50f, 80f));
            yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 30f));
        }
    }

    IEnumerator attackHitAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayerHit();
    }

    public void AlertDragon(DragonController source)
    {
        // Only the first alert has an effect, whether it arrives from here or from GotHit.
        if (!isAlert)
        {
            isAlert = true;
            GotAlerted();
        }
    }

    //Play Animations
    private void FallingHitGround()
    {
        // The trigger is set before the Animator is disabled, which freezes the landed pose.
        anim.SetTrigger("HitGround");
        GetComponent<Animator>().enabled = false;
    }
}
