using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the example's scenes frame by frame, with held keys, as a player would.
static class Play
{
    public static void Start()
    {
        // A temporary file keeps the tests' preferences apart from the player's. GetTempFileName
        // creates it empty, so it is deleted to start as on a first run.
        PlayerPrefs.filePath = Path.GetTempFileName();
        File.Delete(PlayerPrefs.filePath);
        PlayerMovement.TeleportToCheckpointOnStart = false;
        Scenes.Register();
        Restart();
    }

    // Starts the program again: the saved preferences stay.
    public static void Restart()
    {
        Engine.Load("Start");
        Frames(2);
    }

    public static void Frames(int count, params KeyCode[] keys)
    {
        // A count of zero or less plays no frames.
        for (int f = 0; f < count; f++)
            Engine.Frame(keys);
    }

    // Walks by one key, 12 frames a unit at the player's speed.
    public static void Walk(KeyCode key, float units) => Frames((int)System.Math.Round(units * 12), key);

    public static void Examine()
    {
        Frames(1, KeyCode.F);
        Frames(180);
    }

    public static void NewGame()
    {
        Start();
        Walk(KeyCode.W, 8);
        Examine();
    }

    public static void Lair()
    {
        NewGame();
        SceneManager.LoadScene("Lair");
        Frames(2);
    }

    // Holds the block until a blockable projectile comes near, then blocks anew as it arrives.
    public static void Block()
    {
        // Stops after 900 frames even if nothing comes near. Projectiles already sent back are not
        // counted.
        for (int f = 0; f < 900 && !Tagged("Projectile").Any(p => p.GetComponent<Projectile>().canBeBlocked &&
            !p.GetComponent<Projectile>().returnToSender && Vector3.Distance(p.transform.position, Player) < 2.5f); f++)
            Frames(1, KeyCode.LeftShift);
        // One frame with the key released, so the next press begins a new block.
        Frames(1);
        Frames(30, KeyCode.LeftShift);
    }

    // Fires one of the skeleton's projectiles at the player from straight ahead.
    public static GameObject Fire(bool blockable, float distance)
    {
        var skeleton = Enemy("Skeleton").GetComponent<SkeletonShooter>();
        var projectile = Object.Instantiate(blockable ? skeleton.blockable : skeleton.nonblockable);
        projectile.transform.position = Player + Vector3.forward * distance;
        projectile.GetComponent<Projectile>().target = Player;
        projectile.GetComponent<Projectile>().shooter = skeleton.transform;
        return projectile;
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static Vector3 Player => PlayerMovement.i.transform.position;
    public static string Text => TextboxBehaviour.i.textMeshPro.text;
    public static string[] Sounds => AudioManager.i.empty.played.Select(s => s.clip.name).ToArray();
    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    /// <summary>
    /// Throws when no enemy has that name, and Find throws likewise when nothing matches.
    /// </summary>
    public static GameObject Enemy(string name) => Tagged("Enemy").First(e => e.name == name);
    public static GameObject Find<T>() => Engine.objects.First(o => o.GetComponent<T>() != null);
}
