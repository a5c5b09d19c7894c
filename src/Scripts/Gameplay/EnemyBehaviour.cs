/*
 * Shared enemy logic: Start gathers Waypoint children as a path and starts the subclass's
 * BehaviourRoutine coroutine. Each frame, while Moving is true, the enemy walks toward the current
 * waypoint and faces it; otherwise it turns toward LookTarget, which subclasses set before
 * shooting. Subclasses set Moving true and wait for it to clear, which happens on reaching a
 * waypoint when StopOnReachSubTarget is set. Shoot spawns projectile prefabs, and TakeDamage
 * counts health down and destroys the enemy at zero.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base for enemy AI.
/// </summary>
public abstract class EnemyBehaviour : MonoBehaviour
{
    [Header("Base")]
    public bool StopOnReachSubTarget;
    public float Speed;
    public float RotateSpeed;
    public int MaxHealth;
    [HideInInspector] public int health;

    public bool Moving { get; protected set; }

    [Header("Debug")]
    public bool ShowPath;

    private int currentIndex;
    private Vector3[] positions;
    protected Vector3 LookTarget;

    private Coroutine behaviourCoroutine;
    protected abstract IEnumerator BehaviourRoutine();

    protected Vector3 CurrentTarget
    {
        // Reading this property has side effects: within 0.2 units of the current waypoint it
        // advances the index and may stop movement. At least one Waypoint child is needed, since
        // positions[currentIndex] is always read.
        get 
        {
            // reached destination?
            // if we're aiming for it, go to the next point
            // if we're not, then don't
            if (Vector3.Distance(transform.position, positions[currentIndex]) < 0.2f)
            {
                // With 3 waypoints, index 2 becomes (2+1)%3 = 0, so the path loops.
                currentIndex = (currentIndex + 1) % positions.Length;

                if (StopOnReachSubTarget)
                {
                    Moving = false;
                }
            }

            return positions[currentIndex];
        }
    }

    [Header("Sound")]
    public string HitSound = "hit";
    public string DeathSound = "enemy_dead";

    protected Animator animator;

    private void Start()
    {
        health = MaxHealth; // just for safe measure
        GetPositions(); // collect all the waypoints that are children of this

        animator = GetComponentInChildren<Animator>();
        behaviourCoroutine = StartCoroutine(BehaviourRoutine());
    }

    private void Update()
    {
        // Once the player object is gone, the behaviour coroutine is stopped and the enemy stays
        // idle; only Start ever starts it.
        if (PlayerMovement.i == null)
        {
            // the player has to be alive

            if (behaviourCoroutine != null)
            {
                StopCoroutine(behaviourCoroutine);
                behaviourCoroutine = null;
            }
            return;
        }

        if (Moving)
        {
            transform.position = Vector3.MoveTowards(transform.position, CurrentTarget, Speed * Time.deltaTime);
            // CurrentTarget is read a second time after the move, so if this step arrived, the
            // index has already advanced and the enemy faces the next waypoint.
            LookTarget = CurrentTarget;
        }

        // The animator gets the walking speed only while moving, otherwise 0.
        animator.SetFloat("Speed", Moving ? Speed : 0);

        // rotate it
        var start = transform.rotation;
        transform.LookAt(LookTarget);
        // LookAt snaps to the target; blending back from the previous rotation by
        // RotateSpeed*deltaTime turns the enemy gradually instead.
        transform.rotation = Quaternion.Lerp(start, transform.rotation, RotateSpeed * Time.deltaTime);
    }

    private void GetPositions()
    {
        var list = new List<Vector3>();

        foreach (Transform child in transform) // for each child of this
        {
            if (child.tag != "Waypoint") { continue; } // only look at waypoints

            var childPos = child.position; // where are we?
            var posDifference = childPos - transform.position; // how far from me?
            // Removing the vertical offset puts every path point at the enemy's own height.
            var projectDifference = Vector3.ProjectOnPlane(posDifference, Vector3.up); // ignore y axis
            var sum = projectDifference + transform.position; // add to my position

            // store it
            list.Add(sum);
        }

        // Positions are world points captured at Start, so they stay fixed even though the
        // waypoints are children of the moving enemy.
        positions = list.ToArray();
    }

    private void OnDrawGizmos() 
    {
        // Editor preview only: the path is rebuilt on every gizmo pass so moved waypoints show at
        // once, and the last point links back to the first.
        if (Application.isPlaying) { return; }
        if (!ShowPath) { return; }

        GetPositions();

        for (int i = 0; i < positions.Length; i++)
        {
            Gizmos.DrawLine(positions[i], positions[(i + 1) % positions.Length]);
        }
    }

    protected Projectile Shoot(GameObject thing, Vector3 target)
    {
        return Shoot(thing, transform.position, target);
    }

    protected Projectile Shoot(GameObject thing, Vector3 pos, Vector3 target)
    {
        // The shot sound plays only when the player is within 15 units.
        if (Vector3.Distance(transform.position, PlayerMovement.i.transform.position) < 15)
        {
            AudioManager.PlaySound("shoot", 0.4f);
        }

        var go = Instantiate(thing);
        var proj = go.GetComponent<Projectile>();

        // Only x and z come from pos; the projectile keeps its prefab's own height.
        proj.transform.position = new Vector3(pos.x, proj.transform.position.y, pos.z);
        proj.shooter = this.transform;
        proj.target = target;
        return proj;
    }

    public virtual void TakeDamage()
    {
        health--;
        animator.SetTrigger("Hit");

        AudioManager.PlaySound(HitSound, 0.6f);

        if (health <= 0)
        {
            // SendMessage reaches a GetKilled method on any component of this object, such as
            // DropOnDestroy's.
            SendMessage("GetKilled");
            AudioManager.PlaySound(DeathSound, 0.3f);

            SmokeManager.SpawnSmoke(transform.position);
            Destroy(this.gameObject); // that's it, i'm destroyed
        }
    }
}
