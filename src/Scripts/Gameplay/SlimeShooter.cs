/*
 * Slime enemy loop: it walks until Moving clears, then fires four projectiles outward. They start
 * one unit from the enemy and head along world forward, right, back and left. It then waits
 * waitTime seconds and repeats.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This is just an EnemyBehaviour script with radially-spawned projectiles.
/// </summary>
public class SlimeShooter : EnemyBehaviour
{
    [Header("SlimeBoi")]
    public GameObject projectile;
    public float waitTime;

    protected override IEnumerator BehaviourRoutine()
    {
        while (true)
        {
            Moving = true;
            yield return new WaitUntil(() => !Moving);
            LookTarget = PlayerMovement.i.transform.position;
            
            // World forward, not the enemy's facing, so the cross pattern ignores both rotation
            // and LookTarget.
            var forward = Vector3.forward;

            for (int i = 0; i < 4; i++)
            {
                var spawnPos = this.transform.position + forward;
                forward = Quaternion.AngleAxis(90, Vector3.up) * forward;

                Shoot(projectile, spawnPos).MoveMode = Projectile.Mode.Lerp;
            }

            yield return new WaitForSeconds(waitTime);
        }
    }
}
