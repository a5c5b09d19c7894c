using System.Collections;
using UnityEngine;

/// <summary>
/// This is just an EnemyBehaviour script with radially-spawned projectiles.
/// </summary>
public class SkeletonShooter : EnemyBehaviour
{
    [Header("Skeltoni")]
    public GameObject blockable;
    public GameObject nonblockable;

    public float waitTime;

    public int blueEvery = 3;

    public int projectiles;
    public float angle;

    protected override IEnumerator BehaviourRoutine()
    {
        int attackCount = 1;
        while (true)
        {
            Moving = true;
            yield return new WaitUntil(() => !Moving);
            LookTarget = PlayerMovement.i.transform.position;

            var forward = LookTarget - this.transform.position;

            for (int i = -projectiles; i <= projectiles; i++)
            {
                var angleToTurn = angle * i;

                // i know this is slow but i don't care, it just works!
                var direction = Quaternion.AngleAxis(angleToTurn, Vector3.up) * forward;
                var spawnPos = this.transform.position + direction;

                // should this be a blue orb?
                var obj = attackCount % blueEvery == 0 ? blockable : nonblockable;

                Shoot(obj, spawnPos).MoveMode = Projectile.Mode.Lerp;
            }

            attackCount++;

            yield return new WaitForSeconds(waitTime);            
        }
    }
}
