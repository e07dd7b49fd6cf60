/*
 * Drives a monster over a NavMesh through a state machine held in stateEnemy. It wanders and now
 * and then rushes toward the player; coming within 30 units of the player starts a rage, run,
 * attack and flee sequence, while touching an object tagged VideoCamera starts a sequence that
 * grabs, damages and throws that camera. Steps advance through two hooks: EndAnimationStep, raised
 * when EndAnimationClip is called at a clip's end, and CheckPointMethod, which Update calls once
 * within 5 units of ActualTransform. Damage breaks off any sequence through BreakAllAction, and
 * FreezeRepaire pushes the monster forward when it stalls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

/// <summary>
/// Detection in FixedUpdate and OnTriggerEnter acts only in the two WithOutTarget states, so every
/// other state keeps the monster from picking up a new target.
/// </summary>
public enum StateEnemy
{
    StayWithOutTarget,
    WalkWithOutTarget,
    StayWithTargetIsPlayer,
    RunWithTargetIsPlayer,
    StayWithTargetIsCamera,
    RunWithTargetIsCamera,
    RunAwayFromPlayer,
    DamageState,
    Roaring
}

public class Enemy : MonoBehaviour
{
    public Player player;
    public NavMeshAgent agent;
    public Transform PositionHand;
    public Transform PositionHead;
    public Animator anim;
    public StateEnemy stateEnemy;
    public float HealthEnemy;
    /// <summary>
    /// Target for the 5-unit checkpoint distance in Update; null switches off both the checkpoint
    /// call and the side-to-side steering.
    /// </summary>
    Transform ActualTransform;
    GameVideoCamera actualCamera;
    /// <summary>
    /// Multicast hook: each step adds the next step and removes itself when it runs, so one clip
    /// end advances a sequence by one step.
    /// </summary>
    System.Action EndAnimationStep;
    /// <summary>
    /// Update calls this every frame while within range, so each step it names clears it first to
    /// run only once.
    /// </summary>
    System.Action CheckPointMethod;
    /// <summary>
    /// Raised by TimerWait after its delay.
    /// </summary>
    System.Action TimerWaitEndEvent;
    /// <summary>
    /// Raised once the death clip has ended.
    /// </summary>
    public System.Action IdieEvent;
    public AudioSource RoarSourse;
    public AudioClip[] RoarsAudioClips;
    public AudioClip[] AttackAudioClips;
    public AudioClip RageAudioClip;
    public AudioClip SuperRoar;
    bool IsDeath;
    /// <summary>
    /// Idle budget in seconds, spent 5 per wander pause in WalkWithoutTarget.
    /// </summary>
    float TimeAfterAttack = 10;

    public Transform[] RunAwayPoints;

    /// <summary>
    /// Seconds left before the side-step point near the player is picked again.
    /// </summary>
    float ChangeNavigTime;
    Vector3 RunNav = Vector3.zero;

    Vector3 LastPosition;
    public void Init()
    {
        stateEnemy = StateEnemy.StayWithOutTarget;
        CheckPointMethod = null;
        // Each hit removes 20, so the 15th hit brings 300 to 0 and kills.
        HealthEnemy = 300f;
        IsDeath = false;
    }

    public void Start()
    {
        StartCoroutine("WalkWithoutTarget");
        // Both coroutines are started by name so StopCoroutine with the same string can end them.
        StartCoroutine("FreezeRepaire");
    }

    public void EndAnimationClip()
    {
        // Invokes whatever step is subscribed; with none it does nothing.
        if (EndAnimationStep != null) EndAnimationStep();
    }

    private IEnumerator WalkWithoutTarget()
    {

        // A local, so each restart of this coroutine begins a fresh count from TimeAfterAttack.
        float attackTime = TimeAfterAttack;
        WaitForSeconds Sec = new WaitForSeconds(5f);
        while (true)
        {
            if (stateEnemy == StateEnemy.StayWithOutTarget)
            {
                yield return Sec;
                // Starting from 10, the first pause leaves 5 and starts a random walk; the second
                // leaves 0 and sends the monster running at a point 10 units ahead of the player,
                // then the count resets, so every second idle pause becomes a rush.
                attackTime -= 5f;
                if (attackTime > 0)
                {
                    // Each axis offset is 0.3 to 1 times 30, so 9 to 30 units, with x positive and
                    // z negative; the whole vector flips when the integer Range(-1, 1) returns -1,
                    // which it does half the time since it yields only -1 or 0.
                    Vector3 Where = transform.position + new Vector3(UnityEngine.Random.Range(0.3f, 1f), 0f, UnityEngine.Random.Range(-1f, -0.3f)) * 30f * (UnityEngine.Random.Range(-1, 1) < 0 ? -1 : 1);
                    // Random.Range with ints excludes the upper bound, so any clip may be picked.
                    RoarSourse.clip = RoarsAudioClips[UnityEngine.Random.Range(0, RoarsAudioClips.Length)];
                    RoarSourse.Play();
                    WalkEnemy(Where);
                    stateEnemy = StateEnemy.WalkWithOutTarget;
                    Debug.Log("startWalk");
                }
                else
                {
                    Debug.Log("GoToPlayer");
                    RunFastEnemy(player.transform.position + player.transform.forward * 10f);
                    attackTime = TimeAfterAttack;
                    stateEnemy = StateEnemy.WalkWithOutTarget;
                }
            }
            // Yielding every frame keeps the loop alive in other states; it does work again once
            // the state returns to StayWithOutTarget.
            yield return null;
        }
    }

    public void RefreshDistinity(Vector3 WhereGo)
    {
    }

    public void Stay()
    {
        // Speed 0 plus a destination at the current spot halts the agent, and with both flags off
        // the animation falls back to idle.
        agent.speed = 0;
        anim.SetBool("Run", false);
        anim.SetBool("Walk", false);
        agent.destination = transform.position;
    }

    public void WalkEnemy(Vector3 WhereGo)
    {
        anim.SetBool("Run", false);
        anim.SetBool("Walk", true);
        agent.speed = 3f;
        agent.destination = WhereGo;
    }

    public void RunEnemy(Vector3 WhereGo)
    {
        anim.SetBool("Run", true);
        anim.SetBool("Walk", false);
        // Speed 20 here; the camera approach uses 6 and the flee uses 40.
        agent.speed = 20f;
        agent.destination = WhereGo;
    }

    public void RunFastEnemy(Vector3 WhereGo)
    {
        anim.SetBool("Run", true);
        anim.SetBool("Walk", false);
        agent.speed = 20f;
        agent.destination = WhereGo;
    }

    public void Update()
    {
        // The checkpoint branch takes precedence; the wander arrival check runs only when no
        // checkpoint is pending.
        if ((agent.hasPath) && (CheckPointMethod != null) && ActualTransform != null)
        {
            // Measured to the live target position, so a moving target is followed until the
            // monster gets within 5 units.
            if ((Vector3.Distance(transform.position, ActualTransform.position) < 5))
            {
                Debug.Log(Vector3.Distance(transform.position, ActualTransform.position));
                Debug.DrawLine(transform.position, ActualTransform.position, Color.blue);
                CheckPointMethod();
            }
        }
        else if ((agent.hasPath) && (stateEnemy == StateEnemy.WalkWithOutTarget))
        {
            Debug.DrawLine(transform.position, agent.destination, Color.green);
            // Arrival counts under 5 units; switching to StayWithOutTarget lets WalkWithoutTarget
            // begin its next 5-second pause.
            if (agent.remainingDistance < 5f)
            {
                stateEnemy = StateEnemy.StayWithOutTarget;
                Stay();
                Debug.Log("stopWalk");
            }
        }

        if (ActualTransform != null)
        {
            if (stateEnemy == StateEnemy.RunWithTargetIsPlayer)
            {
                // Every 0.3 s the destination is re-aimed 3 units to the target's left or right,
                // chosen at random, so the chase weaves instead of running straight.
                if (ChangeNavigTime <= 0)
                {
                    RunNav = ActualTransform.position + (UnityEngine.Random.Range(-1f, 1f) < 0f ? ActualTransform.TransformDirection(Vector3.left) * 3f : ActualTransform.TransformDirection(Vector3.right) * 3f);
                    ChangeNavigTime = 0.3f;
                    agent.destination = RunNav;
                }
                ChangeNavigTime -= Time.deltaTime;
            }
            else
            {
                // Outside the chase the timer is zeroed so the first chase frame picks a side-step
                // at once.
                RunNav = ActualTransform.position;
                ChangeNavigTime = 0f;
            }

            Debug.DrawLine(transform.position, RunNav, Color.blue);
        }
    }
    public void FixedUpdate()
    {
        if ((stateEnemy == StateEnemy.StayWithOutTarget) || (stateEnemy == StateEnemy.WalkWithOutTarget))
        {
            // Within 30 units the rage sequence starts; the state change below stops this check
            // from firing again.
            if (Vector3.Distance(transform.position.SetY(0f), player.transform.position.SetY(0f)) < 30f)
            {
                Debug.Log("Monster See PLayer");
                ActualTransform = player.transform;
                StartScenarioRunToPlayer();
                // About half the time player.StartShockLook also receives the monster's position.
                if (UnityEngine.Random.value > 0.5f)
                {
                    player.StartShockLook(transform.position);
                }
                stateEnemy = StateEnemy.StayWithTargetIsPlayer;
            }
        }
    }

    void IDontSeePlayer()
    {
        ActualTransform = null;
        stateEnemy = StateEnemy.StayWithOutTarget;
        StartCoroutine("WalkWithoutTarget");
    }

    public void OnTriggerEnter(Collider col)
    {
        if ((stateEnemy == StateEnemy.StayWithOutTarget) || (stateEnemy == StateEnemy.WalkWithOutTarget))
        {
            // Only a collider tagged VideoCamera starts the camera sequence, and only while
            // wandering.
            if (col.tag == "VideoCamera")
            {
                Debug.Log("Monster See Camera");
                ActualTransform = col.transform;
                StartCameraScenario();
                stateEnemy = StateEnemy.StayWithTargetIsCamera;
            }
        }
    }

    private IEnumerator FreezeRepaire()
    {
        WaitForSeconds Sec = new WaitForSeconds(2f);
        while (true)
        {
            LastPosition = transform.position;
            yield return Sec;
            // A stall counts only in moving states: if the monster moved under 0.01 units in 2 s,
            // it is shifted 5 units along its forward axis.
            if ((stateEnemy != StateEnemy.StayWithOutTarget)
                && (stateEnemy != StateEnemy.StayWithTargetIsCamera)
                && (stateEnemy != StateEnemy.StayWithTargetIsPlayer)
                && (stateEnemy != StateEnemy.DamageState)
                && (Vector3.Distance(LastPosition, transform.position) < 0.01f))
            {
                transform.position += transform.forward * 5;
            }
        }
    }

    public void StartScenarioRunToPlayer()
    {
        // Stopping the wander loop keeps it from issuing walks during the sequence; speed stays 0
        // from Stay until the rage clip ends.
        StopCoroutine("WalkWithoutTarget");
        Stay();
        agent.destination = ActualTransform.position;
        // PlayerScenarioStep1 runs at the end of the rage clip.
        EndAnimationStep += PlayerScenarioStep1;
        anim.Play("rage");
        RoarSourse.clip = RageAudioClip;
        RoarSourse.Play();
    }

    public void PlayerScenarioStep1()
    {
        // Unsubscribing first keeps this step from running again at the next clip end.
        EndAnimationStep -= PlayerScenarioStep1;
        stateEnemy = StateEnemy.RunWithTargetIsPlayer;
        agent.speed = 20f;
        anim.SetBool("Run", true);
        // Update will call PlayerScenarioStep2 once within 5 units of the player.
        CheckPointMethod = PlayerScenarioStep2;
    }
    public void PlayerScenarioStep2()
    {
        // Cleared first, since Update would otherwise call this again next frame while still in
        // range.
        CheckPointMethod = null;
        Stay();
        stateEnemy = StateEnemy.StayWithTargetIsPlayer;
        RoarSourse.clip = AttackAudioClips[UnityEngine.Random.Range(0, AttackAudioClips.Length)];
        RoarSourse.Play();
        EndAnimationStep += PlayerScenarioStep3RunAway;
        anim.Play("attack");
        // Clearing the target ends the side-stepping during the attack.
        ActualTransform = null;
    }
    public void PlayerScenarioStep3RunAway()
    {
        EndAnimationStep -= PlayerScenarioStep3RunAway;
        // The player takes damage when the attack clip finishes, not when it starts.
        player.Damage();
        StartRunAwayFromPlayer();
    }
    public void StartRunAwayFromPlayer()
    {
        // Clears every pending hook and sets DamageState, which the next line replaces at once.
        BreakAllAction();
        stateEnemy = StateEnemy.RunAwayFromPlayer;
        agent.speed = 40f;
        anim.SetBool("Run", true);
        // Flees to the run-away point farthest from the monster; getting within 5 units of it
        // calls PlayerScenarioEnd.
        ActualTransform = GetRunAwayPoint();
        agent.destination = ActualTransform.position;
        CheckPointMethod = PlayerScenarioEnd;
    }
    private Transform GetRunAwayPoint()
    {
        // Max throws on an empty RunAwayPoints; on equal distances First returns the earliest
        // point in the array.
        float max = (from x in RunAwayPoints select Vector3.Distance(this.transform.position, x.position)).Max();
        return RunAwayPoints.First(x => Vector3.Distance(this.transform.position, x.position) == max);
    }
    public void PlayerScenarioEnd()
    {
        CheckPointMethod = null;
        ActualTransform = null;
        Stay();
        stateEnemy = StateEnemy.StayWithOutTarget;
        // Wandering resumes with a fresh idle budget.
        StartCoroutine("WalkWithoutTarget");
    }

    public void StartCameraScenario()
    {
        StopCoroutine("WalkWithoutTarget");
        Stay();
        agent.destination = ActualTransform.position;
        EndAnimationStep += CameraScenarioStep1;
        anim.Play("rage");
        RoarSourse.clip = RageAudioClip;
        RoarSourse.Play();
    }

    public void CameraScenarioStep1()
    {
        stateEnemy = StateEnemy.RunWithTargetIsCamera;
        EndAnimationStep -= CameraScenarioStep1;
        // Approaches the camera at 6, much slower than the speed-20 run at the player.
        agent.speed = 6;
        anim.SetBool("Run", true);
        CheckPointMethod = CameraScenarioStep2;
    }
    public void CameraScenarioStep2()
    {
        CheckPointMethod = null;
        stateEnemy = StateEnemy.StayWithTargetIsCamera;
        anim.SetBool("Run", false);
        agent.speed = 0;
        // The kill clip's end triggers CameraScenarioStep3; each later clip end drives the next
        // step up to Step7.
        anim.Play("playerkill");
        EndAnimationStep += CameraScenarioStep3;
    }
    public void CameraScenarioStep3()
    {
        EndAnimationStep -= CameraScenarioStep3;
        // The camera stops sweeping, turns to face the monster's head and is fixed in the hand at
        // a local offset.
        actualCamera = ActualTransform.GetComponent<GameVideoCamera>();
        actualCamera.IsRotate = false;
        actualCamera.WhereSee = PositionHead;
        ActualTransform.SetParent(PositionHand);
        ActualTransform.localPosition = new Vector3(-0.35f, 0.02f, -0.08f);
        ActualTransform = null;
        EndAnimationStep += CameraScenarioStep4;
    }
    public void CameraScenarioStep4()
    {
        EndAnimationStep -= CameraScenarioStep4;
        // This call and the one in Step5 use up two of the camera's three damage stages;
        // StartDestroy in Step7 uses the third, which fades its light and destroys it.
        actualCamera.Damage();
        EndAnimationStep += CameraScenarioStep5;
    }
    public void CameraScenarioStep5()
    {
        EndAnimationStep -= CameraScenarioStep5;
        actualCamera.Damage();
        EndAnimationStep += CameraScenarioStep6;
    }
    public void CameraScenarioStep6()
    {
        EndAnimationStep -= CameraScenarioStep6;
        RoarSourse.clip = SuperRoar;
        RoarSourse.Play();
        EndAnimationStep += CameraScenarioStep7;
        // With WhereSee null and rotation off, the camera keeps its current rotation.
        actualCamera.WhereSee = null;
    }
    public void CameraScenarioStep7()
    {
        EndAnimationStep -= CameraScenarioStep7;
        actualCamera.transform.SetParent(null);
        // The rotation looks toward the head from a point offset by (1, -1, 0) from the camera.
        actualCamera.StartDestroy(Quaternion.LookRotation(PositionHead.position - (actualCamera.transform.position + (Vector3.up * -1f) + Vector3.left * -1f)));
        CheckPointMethod = null;
        ActualTransform = null;
        TimerWaitEndEvent += CameraScenarioEnd;
        // After 0.3 s TimerWait raises TimerWaitEndEvent, which runs CameraScenarioEnd.
        StartCoroutine("TimerWait", 0.3f);
    }
    public void CameraScenarioEnd()
    {
        TimerWaitEndEvent -= CameraScenarioEnd;
        // Walks 30 units along the thrown camera's forward direction.
        WalkEnemy(this.transform.position + actualCamera.transform.forward * 30f);
        actualCamera = null;
        stateEnemy = StateEnemy.WalkWithOutTarget;
        StartCoroutine("WalkWithoutTarget");
    }

    private IEnumerator TimerWait(float sec)
    {
        Debug.Log("Start TimerWait");
        yield return new WaitForSeconds(sec);
        if (TimerWaitEndEvent != null) TimerWaitEndEvent();
    }

    public void Damage(Vector3 pointHit)
    {
        if (!IsDeath)
        {
            // Every hit interrupts the current sequence, drops any held camera and ends in
            // DamageState.
            BreakAllAction();
            HealthEnemy -= 20f;
            // At 0 or below the death clip plays; FreezeRepaire is stopped so a dead monster is
            // not pushed.
            if (HealthEnemy <= 0)
            {
                IsDeath = true;
                anim.Play("death");
                EndAnimationStep += DeathEnd;
                StopCoroutine("FreezeRepaire");
                return;
            }
            anim.Play("damage");
            // After the hit clip, DamageEnd sends the monster fleeing.
            EndAnimationStep += DamageEnd;
        }
    }

    public void BreakAllAction()
    {
        // Assigning null drops every subscriber at once, unlike the -= used inside the steps.
        EndAnimationStep = null;
        TimerWaitEndEvent = null;
        StopCoroutine("TimerWait");
        StopCoroutine("WalkWithoutTarget");
        CheckPointMethod = null;
        ActualTransform = null;
        Stay();
        // A camera still held in the hand is detached and thrown so it is not left parented to the
        // monster.
        if (actualCamera != null)
        {
            actualCamera.transform.SetParent(null);
            actualCamera.CameraThrow();
            actualCamera = null;
        }
        stateEnemy = StateEnemy.DamageState;
    }

    public void DeathEnd()
    {
        EndAnimationStep -= DeathEnd;
        if (IdieEvent != null) IdieEvent();
        // Disabling the component stops Update and FixedUpdate, ending detection and steering.
        this.enabled = false;
    }
    public void DamageEnd()
    {
        EndAnimationStep -= DamageEnd;
        StartRunAwayFromPlayer();
    }
}
