using System.Collections;
using UnityEngine;

/// <summary>
/// This is just an EnemyBehaviour script with multiple patterns for spawning projectiles.
/// </summary>
public class DragonBehaviour : EnemyBehaviour
{
    [Header("Dragon")]
    public GameObject Blockable;
    public GameObject NonBlockable;
    public GameObject heart;

    [Header("Phase 1")]
    public float salvaInterval;
    public float salvaDegreeInterval;
    public int salvaProjectiles;
    public int salvaCount;
    public float startOffset;
    public float offsetPerSalva;
    public int blockableEvery = 4;
    public float degreeInterval;
    public Material phase2Material;
    public SkinnedMeshRenderer meshRenderer;

    [Header("Transition")]
    public float PreTransition = 4;
    public float PostTransition = 2;

    [Header("Phase 2")]
    public float roundInterval = 0.1f;
    public float totalDegrees = 720;

    /// <summary>
    /// Static so other scripts can read it: 0 phase one, 1 transforming, 2 phase two, 3 dead. It is
    /// reset to 0 whenever a dragon's routine starts.
    /// </summary>
    public static int phase = 0;

    protected override IEnumerator BehaviourRoutine()
    {
        phase = 0; // awake!
        var attackCounter = 1;

        // Integer division, so MaxHealth 9 gives 4 and phase one lasts while health is 5 or more.
        // The check runs only between attacks, so the current attack finishes first.
        while (health > MaxHealth / 2) // and if it gets below half health
        {
            Moving = true; // we trundle over...
            yield return new WaitUntil(() => !Moving); // and we're here

            // attackCounter starts at 1, so with blockableEvery 4 attacks 4, 8, 12 are blockable.
            // A value of 0 would throw on the modulo.
            if (attackCounter % blockableEvery == 0) // the blockable attack type
            {
                LookTarget = PlayerMovement.i.transform.position;
                Shoot(Blockable, LookTarget).MoveMode = Projectile.Mode.Slerp;
            }
            else // the salva attack
            {
                var offset = startOffset;
                for (int i = 0; i < salvaCount; i++) // for X salvas
                {
                    LookTarget = PlayerMovement.i.transform.position;

                    // where are we aiming?
                    var main = LookTarget - transform.position;

                    // i want to offset the spread by this every time
                    for (int j = -salvaProjectiles; j <= salvaProjectiles; j++) // spawn Y projectiles
                    {
                        var rotation = offset + (salvaDegreeInterval * j);

                        // i know this is slow but i don't care, it just works!
                        var direction = Quaternion.AngleAxis(rotation, Vector3.up) * main;
                        // This is the target, not the spawn point. Shoot spawns at the dragon, and
                        // Lerp uses only the direction.
                        var spawnPos = transform.position + direction;

                        Shoot(NonBlockable, spawnPos).MoveMode = Projectile.Mode.Lerp;
                    }

                    offset += offsetPerSalva;
                    yield return new WaitForSeconds(salvaInterval); // wait a bit
                }
            }

            attackCounter++;
        }

        // at half health it changes to phase 2

        phase = 1;
        yield return new WaitForSeconds(PreTransition);
        animator.SetTrigger("Transform");

        // materials returns a copy, so the array must be assigned back for the swap to show.
        var mats = meshRenderer.materials;
        mats[0] = phase2Material;
        meshRenderer.materials = mats;

        yield return new WaitForSeconds(PostTransition);

        phase = 2;
        // Starting at 0 makes phase two open with the eight-way burst.
        attackCounter = 0;

        while (true)
        {
            Moving = true;
            yield return new WaitUntil(() => !Moving);

            LookTarget = PlayerMovement.i.transform.position;

            if (attackCounter % 3 == 0) // octagenous
            {
                var dir = transform.TransformDirection(Vector3.forward);
                for (int i = 0; i < 8; i++)
                {
                    // Each shot spawns one unit out along a 45 degree step, all aimed at the
                    // player.
                    Shoot(NonBlockable, dir + transform.position, LookTarget).MoveMode = Projectile.Mode.Slerp;
                    dir = Quaternion.AngleAxis(45, Vector3.up) * dir;
                }
            }
            else if (attackCounter % 3 == 1) // circle
            {
                // my dragon is very round...
                var spawnPos = LookTarget - transform.position;
                // Shot count is totalDegrees / degreeInterval, e.g. 720 / 30 = 24 shots over two
                // full turns. degreeInterval must be positive or the loop never ends.
                for (int i = 0; i < (totalDegrees / degreeInterval); i++)
                {
                    Shoot(NonBlockable, spawnPos + transform.position).MoveMode = Projectile.Mode.Lerp;
                    spawnPos = Quaternion.AngleAxis(degreeInterval, Vector3.up) * spawnPos;
                    yield return new WaitForSeconds(roundInterval);
                }
            } // square...
            else
            {
                var spawnPos = LookTarget - transform.position;
                // Four blockable shots at 90 degree steps, fired together, starting toward the
                // player.
                for (int i = 0; i < 4; i++) // for 4 times
                {
                    Shoot(Blockable, spawnPos + transform.position).MoveMode = Projectile.Mode.Lerp;
                    spawnPos = Quaternion.AngleAxis(90, Vector3.up) * spawnPos; // rotate
                }
            }
            attackCounter++;
        }
    }

    public override void TakeDamage()
    {
        // i want to spawn a heart so the player
        // doesn't have to do my fricking nonsense
        var heartGo = Instantiate(heart);
        // The heart keeps its prefab height and takes the dragon's x and z. One spawns on every
        // hit, including the killing one.
        heartGo.transform.position = new Vector3(transform.position.x, heartGo.transform.position.y, transform.position.z);

        base.TakeDamage();
        if (health <= 0) // have I defeated myself?
        {
            phase = 3;

            // base.TakeDamage only schedules Destroy, so this still runs and clears every
            // Projectile-tagged object on death.
            var obj = GameObject.FindGameObjectsWithTag("Projectile"); // okay, please go
            foreach (var go in obj) { Destroy(go); }
        }
    }
}
