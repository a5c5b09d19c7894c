using UnityEngine;

/// <summary>
/// This is the script for single shot projectiles.
/// They either need a target or a direction (which is basically a target far away).
/// </summary>
public class Projectile : MonoBehaviour
{
    public enum Mode { Lerp, Slerp }

    public Mode MoveMode;
    public float Speed;
    public float ReturnSpeed;
    [HideInInspector] public Transform shooter;
    [HideInInspector] public bool returnToSender;

    public float Lifetime;
    private float spawnTime;

    [HideInInspector] public Vector3 target; // position of the player before it leaves
    private Vector3 start; // where it was spawned
    public bool canBeBlocked = true;

    private void Start()
    {
        spawnTime = Time.time;
        start = transform.position;
    }

    private void Update()
    {
        if (returnToSender)
        {
            // With no shooter it heads to the point mirrored away from target, e.g. at the origin
            // with target (5,0,0) it goes toward (-5,0,0).
            var finalDest = shooter == null ?
                transform.position - (target - transform.position) :
                shooter.transform.position;

            MoveMode = Mode.Lerp;
            Move(ReturnSpeed, transform.position, finalDest);
        }
        else { Move(Speed, start, target); }

        // spawnTime is reset on a deflect, so a deflected projectile gets a full Lifetime again.
        if (spawnTime + Lifetime < Time.time)
        {
            Destroy(this.gameObject);
            SmokeManager.SpawnSmoke(transform.position);
        }

        CheckShield();
    }

    /// <summary>
    /// We read information from PlayerMovement,
    /// because it's usually a more reliable source
    /// for my info of the player
    /// </summary>
    private void CheckShield()
    {
        // Non-blockable projectiles ignore the shield until ShieldState is 2 or more. Even then
        // they are destroyed, never deflected.
        if (!canBeBlocked && SaveManager.GetSecretType(SecretType.ShieldState) < 2) { return; }
        if (PlayerMovement.i == null) { return; }
        if (returnToSender) { return; } // we don't want it to be deflected twice!

        // we're not blocking
        if (PlayerMovement.i.currentState != PlayerMovement.PlayerState.Blocking) { return; }

        // are we close enough?
        var distance = Vector3.Distance(PlayerMovement.i.transform.position, transform.position);
        var maxDistance = PlayerMovement.i.ShieldRadius;
        if (distance > maxDistance) { return; }

        // are we facing it?
        var playerForward = PlayerMovement.i.transform.TransformDirection(Vector3.forward);
        var toProjectile = transform.position - PlayerMovement.i.transform.position;

        var angle = Vector3.Angle(playerForward, toProjectile);
        var maxAngle = PlayerMovement.i.ShieldAngle;

        if (angle > maxAngle) { return; }

        // it's close enough and we're facing it,
        // so it gets either deflected or destroyed!
        if (PlayerMovement.i.Deflects && canBeBlocked)
        {
            AudioManager.PlaySound("block", 0.6f);

            // redirect
            returnToSender = true;
            MoveMode = Mode.Lerp;
            // Resetting spawnTime and start restarts both the lifetime and the Move progress from
            // the deflect point.
            spawnTime = Time.time;
            start = transform.position;
        }
        else
        {
            Destroy(this.gameObject);
            SmokeManager.SpawnSmoke(transform.position);
        }
    }

    private void Move(float speed, Vector3 start, Vector3 target)
    {
        // currentTime is the fraction of start to target covered, e.g. speed 5 for 2 s over 20
        // units gives 0.5. Equal start and target divide by zero.
        float distanceCovered = (Time.time - spawnTime) * speed;
        float distance = Vector3.Distance(start, target);
        float currentTime = distanceCovered / distance;

        // from https://forum.unity.com/threads/linear-translation-from-point-a-to-b-in-specified-time.1177135/

        Vector3 nextPosition = transform.position;
        switch (MoveMode)
        {
            case Mode.Lerp:
                // Moves at a constant speed along the start-to-target direction and keeps going
                // past the target until Lifetime ends.
                nextPosition = transform.position + ((target - start).normalized * speed * Time.deltaTime);
                break;
            case Mode.Slerp:
                // SlerpUnclamped treats positions as vectors from the world origin, so the path
                // curves around it and continues past 1.
                nextPosition = Vector3.SlerpUnclamped(start, target, currentTime);
                break;
        }

        // make it face towards the direction it's heading
        var between = nextPosition - transform.position;
        // The vertical part is dropped, so the projectile stays at its spawn height.
        var eulerOnly = Vector3.ProjectOnPlane(between, Vector3.up);

        transform.LookAt(transform.position + eulerOnly);

        // make it move
        transform.position += eulerOnly;
    }

    /// <summary>
    /// We don't want it to collide with its shooter,
    /// and we want to know if it collides with the player.
    /// </summary>
    private void OnTriggerStay(Collider collider)
    {
        // Other projectiles and hearts are passed through.
        if (collider.tag == "Projectile" || collider.tag == "Heart") { return; }
        if (shooter != null && collider.transform == shooter)
        {
            // An outgoing shot passes through its own shooter. Only a deflected one hurts it.
            if (!returnToSender) { return; }

            // damage it
            Destroy(this.gameObject);
            SmokeManager.SpawnSmoke(transform.position);
            // Destroy is deferred, so shooter is still usable here.
            shooter.GetComponent<EnemyBehaviour>().TakeDamage();
        }
        else if (collider.tag == "Player")
        {
            // A deflected shot passes through the player.
            if (returnToSender) { return; }
            if (PlayerHP.i.IsInvincible) { return; }

            Destroy(this.gameObject);
            SmokeManager.SpawnSmoke(transform.position);
            PlayerHP.i.TakeDamage();
        }
        else
        {
            // Anything else, such as walls, destroys the projectile.
            SmokeManager.SpawnSmoke(transform.position);
            Destroy(this.gameObject);
        }
    }
}
