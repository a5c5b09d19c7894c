/*
 * Moves the player with a four-state machine run once per frame, then feeds the state to the
 * active model's Animator. WASD becomes a camera-relative direction on the ground. Space rolls,
 * and Shift or right mouse blocks once the shield secret is set. SwitchState can run the new state
 * in the same frame, so input acts without a frame's delay. Static fields set before a scene load
 * place the player at a checkpoint.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement i;

    public float Speed;
    public float LerpSpeed;
    public float RotateSpeed;
    public float RollSpeed;
    public float RollTime;

    public float DeflectDuration;
    public float ShieldRadius;
    public float ShieldAngle;
    public bool DrawShield;

    /// <summary>
    /// These are static so they survive scene loads. SaveManager.ReloadCheckpoint sets both before
    /// loading, and Start consumes the flag once.
    /// </summary>
    public static bool TeleportToCheckpointOnStart;
    public static Vector3 TeleportPosition;

    public PlayerState currentState { get; private set; }

    float blockTime;
    /// <summary>
    /// True for DeflectDuration seconds after blocking began, since blockTime is set on entering
    /// Blocking, not while the key is held.
    /// </summary>
    public bool Deflects => Time.time - blockTime < DeflectDuration;

    Vector3 currentRoll;
    float rollStopTime;
    Quaternion currentAngleTarget;
    PlayerModel playerModel;

    bool AnyKeysPressed => KeysDirection() != Vector3.zero;

    bool BlockKey => Input.GetKey(KeyCode.LeftShift) || Input.GetMouseButton(1);

    void Awake()
    {
        i = this;
    }

    void Start()
    {
        playerModel = GetComponent<PlayerModel>();
        currentState = PlayerState.Idle;

        // The flag is cleared first so a later scene load without a checkpoint request keeps the
        // scene's own position.
        if(TeleportToCheckpointOnStart)
        {
            TeleportToCheckpointOnStart = false;
            transform.position = TeleportPosition;
        }
    }

    void Update()
    {
        StateUpdate();

        // This runs after the state update, so the animator sees the state chosen this frame.
        AnimatorSetup();
    }

    void StateUpdate()
    {
        switch(currentState)
        {
            case PlayerState.Blocking:
                BlockUpdate();
                break;
            case PlayerState.Idle:
                IdleUpdate();
                break;
            case PlayerState.Moving:
                MoveUpdate();
                break;
            case PlayerState.Rolling:
                RollUpdate();
                break;
        }
    }

    /// <summary>
    /// With runNow the new state's update runs at once. For example, Idle seeing WASD switches to
    /// Moving and moves in the same frame.
    /// </summary>
    void SwitchState(PlayerState state, bool runNow)
    {
        currentState = state;
        if (runNow)
            StateUpdate();
    }

    void AnimatorSetup()
    {
        playerModel.animationController.SetBool("Running", currentState == PlayerState.Moving);
        playerModel.animationController.SetBool("Blocking", currentState == PlayerState.Blocking);
        playerModel.animationController.SetFloat("RunSpeed", Speed);
        playerModel.animationController.SetFloat("RollSpeed", RollSpeed);
    }

    void RotationUpdate(Vector3 dir)
    {
        if (dir != Vector3.zero)
            currentAngleTarget = Quaternion.LookRotation(dir);
        // When dir is zero, the last target is kept, so the player keeps easing toward it at
        // RotateSpeed * deltaTime.
        transform.rotation = Quaternion.Lerp(transform.rotation, currentAngleTarget, RotateSpeed * Time.deltaTime);
    }

    void IdleUpdate()
    {
        if (AnyKeysPressed)
        {
            SwitchState(PlayerState.Moving, true);
            return;
        }

        // Because movement keys already switch to Moving above, block and roll are then tested by
        // MoveUpdate in the same frame.
        if (CheckBlock())
            return;

        if (CheckRoll())
            return;
    }

    void MoveUpdate()
    {
        if (!AnyKeysPressed)
        {
            SwitchState(PlayerState.Idle, true);
            return;
        }

        if (CheckBlock())
            return;

        if (CheckRoll())
            return;

        var dir = KeysDirection();
        // dir is normalized, so diagonal movement is no faster than straight movement.
        transform.position += dir * Speed * Time.deltaTime;

        RotationUpdate(dir);
    }

    void RollUpdate()
    {
        if(Time.time > rollStopTime)
        {
            SwitchState(PlayerState.Idle, true);
            return;
        }

        // Roll velocity is fixed when the roll starts, and direction keys are ignored until it
        // ends.
        transform.position += currentRoll * Time.deltaTime;

        RotationUpdate(currentRoll);
    }

    void BlockUpdate()
    {
        // Releasing block returns to Idle. If direction keys are held, the immediate Idle update
        // moves on to Moving.
        if(!BlockKey)
        {
            SwitchState(PlayerState.Idle, true);
            return;
        }

        // While blocking, direction keys only turn the player; position does not change.
        if(AnyKeysPressed)
        {
            RotationUpdate(KeysDirection());
        }
    }

    bool CheckBlock()
    {
        // Blocking needs a nonzero ShieldState secret; an unset key also reads as 0.
        if (SaveManager.GetSecretType(SecretType.ShieldState) == 0)
            return false;

        if (BlockKey)
        {
            blockTime = Time.time;

            SwitchState(PlayerState.Blocking, true);
            return true;
        }

        return false;
    }

    bool CheckRoll()
    {
        if (Input.GetKeyDown(KeyCode.Space) && AnyKeysPressed)
        {
            AudioManager.PlaySound("roll");
            currentRoll = KeysDirection() * RollSpeed;
            // The roll covers RollTime in distance. For example, RollSpeed 10 and RollTime 5 give
            // speed 10 for 0.5 s, which is 5 units.
            rollStopTime = Time.time + RollTime / RollSpeed;

            playerModel.animationController.SetTrigger("Roll");

            SwitchState(PlayerState.Rolling, true);
            return true;
        }

        return false;
    }

    Vector3 KeysDirection()
    {
        Vector3 dir = Vector3.zero;

        if (Input.GetKey(KeyCode.W))
            dir += Vector3.forward;
        if (Input.GetKey(KeyCode.S))
            dir += Vector3.back;
        if (Input.GetKey(KeyCode.D))
            dir += Vector3.right;
        if (Input.GetKey(KeyCode.A))
            dir += Vector3.left;

        if (dir == Vector3.zero)
            return dir;
        // Normalizing after the projection gives length 1 even when a steep camera makes the
        // projected vector short.
        return CameraRelativeDirection(dir).normalized;
    }

    Vector3 CameraRelativeDirection(Vector3 dir)
    {
        // Rotates the key vector by the main camera's orientation and drops the vertical part.
        return Vector3.ProjectOnPlane(Camera.main.transform.TransformDirection(dir), Vector3.up);
    }

    void OnDrawGizmos()
    {
        if (!DrawShield)
            return;

        Vector3 forward = transform.TransformDirection(Vector3.forward);
        // Editor gizmo: two edges ShieldAngle either side of facing, joined at their ends, plus a
        // circle of ShieldRadius.
        Vector3 forwardLeft = Quaternion.AngleAxis(ShieldAngle, Vector3.up) * (forward * ShieldRadius);
        Vector3 forwardRight = Quaternion.AngleAxis(-ShieldAngle, Vector3.up) * (forward * ShieldRadius);

        Gizmos.DrawLine(transform.position, transform.position + forwardLeft);
        Gizmos.DrawLine(transform.position, transform.position + forwardRight);
        Gizmos.DrawLine(transform.position + forwardLeft, transform.position + forwardRight);

        Gizmos.DrawWireSphere(transform.position, ShieldRadius);
    }

    public enum PlayerState
    {
        Idle,
        Moving,
        Blocking,
        Rolling
    }
}
