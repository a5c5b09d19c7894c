/*
 * Bat enemy loop: it walks until the base class clears Moving at a waypoint. It then fires each
 * prefab in order at the player's current position, one every interval seconds, and starts over.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This is just an EnemyBehaviour script with linearly-spawned projectiles.
/// </summary>
public class BatShooter : EnemyBehaviour
{
    [Header("Linear")]
    public GameObject[] order;
    public float interval;

    protected override IEnumerator BehaviourRoutine()
    {
        while (true)
        {
            Moving = true;
            yield return new WaitUntil(() => !Moving);
            LookTarget = PlayerMovement.i.transform.position;

            foreach (var obj in order)
            {
                // Re-aimed before every shot, so later shots in the volley track a moving player.
                LookTarget = PlayerMovement.i.transform.position;
                Shoot(obj, PlayerMovement.i.transform.position).MoveMode = Projectile.Mode.Slerp;
                yield return new WaitForSeconds(interval);
            }
        }
    }
}
