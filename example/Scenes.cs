/*
 * Register first makes the prefabs the scenes share, each through Engine.Prefab, then maps four
 * scene names to builder methods. Start holds only the audio manager with its music sources and
 * the smoke manager; Menu, Level1 and Lair each begin with Common's player, camera and UI, then
 * add their own examinable things, doors, chests and enemies. Every object comes from Make, which
 * builds it from a type list and places it at local x and z under an optional parent, and Thing
 * adds an Examinable whose actions are the object's ExamineAction components. Prefab fields are
 * static and read by the builders, so Register must run before any scene is built.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built from the project's classes as Unity's scene files would hold them.
/// </summary>
public static class Scenes
{
    static GameObject smoke, orb, spike, heart, gear;

    public static void Register()
    {
        smoke = Engine.Prefab(Make("Smoke", 0, 0, null, typeof(DestroyAfterTime)));
        smoke.GetComponent<DestroyAfterTime>().lifetime = 1;
        // Both projectiles share speed and lifetime; only the orb can be blocked.
        orb = Projectile("Orb", true);
        spike = Projectile("Spike", false);
        // Built by the same Heart helper as Level1's heart, so it carries the "Heart" tag too.
        heart = Engine.Prefab(Heart(0, 0));
        gear = Engine.Prefab(Make("Gear", 0, 0, null, typeof(SphereCollider), typeof(GearPickup), typeof(Rotate)));
        gear.GetComponent<Rotate>().DegreesPerSecond = 90;

        Engine.scenes["Start"] = Start;
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Level1"] = Level1;
        Engine.scenes["Lair"] = Lair;
    }

    static void Start()
    {
        var audio = new GameObject("Audio");
        // Lengths are given in seconds: each clip has seconds × 44100 samples at 44100 Hz, so
        // "HikariIntro" has 132300 samples and is 3 seconds long.
        foreach (var (song, seconds) in new[] { ("Dungeon", 120), ("Okuro Midi", 120), ("HikariIntro", 3), ("Hikari", 120), ("End", 120) })
        {
            var source = audio.AddComponent<AudioSource>();
            source.clip = AudioClip.Create(song, seconds * 44100, 1, 44100, false);
            source.enabled = false;
        }
        var manager = audio.AddComponent<AudioManager>();
        manager.LoadMenu = true;
        manager.FadeSpeed = 1;
        // Added after the five music sources, so it comes last in the object's AudioSource list;
        // Program prints the sounds it records.
        manager.empty = audio.AddComponent<AudioSource>();

        Make("Smoke manager", 0, 0, null, typeof(SmokeManager)).GetComponent<SmokeManager>().smoke = smoke;
    }

    static void Menu()
    {
        Common();
        // Menu entries stand 4 units apart along z. Components follow the order of the type list,
        // so New game's ExamineResetGame comes before its ExamineStartGame in its actions.
        Thing("Continue", 0, 4, "", typeof(ExamineStartGame));
        Thing("New game", 0, 8, "", typeof(ExamineResetGame), typeof(ExamineStartGame));
        // Only this entry sets music to true; the Sound entry keeps the field's default.
        Thing("Music", 0, 12, "", typeof(ExamineToggleAudio)).GetComponent<ExamineToggleAudio>().music = true;
        Thing("Sound", 0, 16, "", typeof(ExamineToggleAudio));
        Thing("Change character", 0, 20, "", typeof(ExamineChangeSex));
        Thing("Quit", 0, 24, "", typeof(ExamineQuitGame));
    }

    static void Level1()
    {
        Common();
        Thing("Sign", 0, 4, "Find the shield, beat the monsters and take their gear to the door behind you.");
        Thing("Save point", -4, 4, "Game saved.", typeof(ExamineSaveGame));
        // This chest checks for 0 and sets 1; the Lair chest checks for 1 and sets 2, so it waits
        // on the value this one sets.
        Chest(4, 4, 0, "You found a shield! Hold Shift to block.");
        Heart(-4, 8);
        // The door stands at z -4, behind the player's start at 0, and leads to Lair at z 0;
        // Lair's door back leads to z -2.
        Door(-4, "Lair", 0, true);

        var slime = Enemy<SlimeShooter>("Slime", 0, 24);
        slime.projectile = orb;
        slime.waitTime = 2;
        var bat = Enemy<BatShooter>("Bat", -16, 24);
        bat.order = new[] { orb, spike };
        bat.interval = 1;
        var skeleton = Enemy<SkeletonShooter>("Skeleton", 16, 24);
        skeleton.blockable = orb;
        skeleton.nonblockable = spike;
        skeleton.waitTime = 2;
        skeleton.projectiles = 1;
        skeleton.angle = 20;
        // Each enemy gets its own DropOnDestroy with the gear prefab, a chance of 1 and onlyLast
        // set.
        foreach (var drop in new[] { slime.gameObject.AddComponent<DropOnDestroy>(), bat.gameObject.AddComponent<DropOnDestroy>(), skeleton.gameObject.AddComponent<DropOnDestroy>() })
        {
            drop.item = gear;
            drop.chance = 1;
            drop.onlyLast = true;
        }
    }

    static void Lair()
    {
        Common();
        Chest(-4, 0, 1, "The shield glows: it is a god shield now.");
        Door(-4, "Level1", -2, false);

        var dragon = Enemy<DragonBehaviour>("Dragon", 0, 10);
        // Set after Enemy returns, so it replaces the default health of 1.
        dragon.MaxHealth = 4;
        dragon.Blockable = orb;
        dragon.NonBlockable = spike;
        dragon.heart = heart;
        dragon.salvaInterval = 0.3f;
        dragon.salvaDegreeInterval = 15;
        dragon.salvaProjectiles = 1;
        dragon.salvaCount = 2;
        dragon.offsetPerSalva = 10;
        dragon.degreeInterval = 30;
        dragon.phase2Material = new Material { name = "Dragon transformed" };
        // The renderer is the one on the Model child that Enemy made; its single "Dragon" material
        // is what Program's status shows, and the named phase-two material lets a swap be seen
        // there.
        dragon.meshRenderer = dragon.GetComponentInChildren<SkinnedMeshRenderer>();
        dragon.meshRenderer.materials = new[] { new Material { name = "Dragon" } };
    }

    // The player, the main camera and the UI, in every scene.
    static void Common()
    {
        var player = Make("Player", 0, 0, null, typeof(SphereCollider), typeof(PlayerHP), typeof(PlayerModel), typeof(PlayerMovement),
            typeof(StickToFloor), typeof(InvincibleBlinker), typeof(ShieldMeshState));
        player.tag = "Player";
        // maxHP 3 matches the three heart icons made below.
        player.GetComponent<PlayerHP>().maxHP = 3;
        var movement = player.GetComponent<PlayerMovement>();
        movement.Speed = 5;
        movement.RotateSpeed = 15;
        movement.RollSpeed = 12;
        movement.RollTime = 3;
        movement.DeflectDuration = 0.25f;
        movement.ShieldRadius = 1.5f;
        movement.ShieldAngle = 70;
        var model = player.GetComponent<PlayerModel>();
        model.Male = Make("Male", 0, 0, player.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
        model.Female = Make("Female", 0, 0, player.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
        var blinker = player.GetComponent<InvincibleBlinker>();
        blinker.BlinkInterval = 0.1f;
        // The blinker gets both models' renderers, whichever one is shown.
        blinker.mrs = new Renderer[] { model.Male.GetComponent<Renderer>(), model.Female.GetComponent<Renderer>() };
        var shield = player.GetComponent<ShieldMeshState>();
        // Shield and god shield are children half a unit ahead of the player along its local z.
        shield.objects = new[] { Make("Shield", 0, 0.5f, player.transform) };
        shield.godobjects = new[] { Make("God shield", 0, 0.5f, player.transform) };

        var camera = Make("Main Camera", 0, 0, null, typeof(Camera), typeof(CameraBehaviour));
        camera.tag = "MainCamera";
        var follow = camera.GetComponent<CameraBehaviour>();
        follow.target = player;
        follow.maxDistance = 10;
        follow.yAngle = 50;
        follow.xInterval = 90;

        var textbox = Make("Textbox", 0, 0, null, typeof(RectTransform), typeof(TextboxBehaviour)).GetComponent<TextboxBehaviour>();
        // Starts 200 below; Program counts the textbox as shown once its local y is 0 or more.
        textbox.transform.localPosition = new Vector3(0, -200, 0);
        textbox.icon = Make("Icon", 0, 0, textbox.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        textbox.textMeshPro = Make("Text", 0, 0, textbox.transform, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        Make("Fade", 0, 0, null, typeof(RectTransform), typeof(Image), typeof(FadeManager)).GetComponent<FadeManager>().fadeTime = 0.5f;
        var hearts = Make("Hearts", 0, 0, null, typeof(RectTransform));
        for (int i = 0; i < 3; i++)
        {
            // Make's x is i × 60, so the hearts sit at x 0, 60 and 120 with y 0.
            var heartUI = Make("Heart UI", i * 60, 0, hearts.transform, typeof(RectTransform), typeof(HeartUI)).GetComponent<HeartUI>();
            heartUI.outsideOffset = 200;
            heartUI.lerpSpeed = 10;
        }
        var dead = Make("Dead text", 0, 0, null, typeof(RectTransform), typeof(DeadText)).GetComponent<DeadText>();
        dead.LerpTime = 5;
        dead.hiddenScale = 0.5f;
        // The text is a child, which Program reads through GetComponentInChildren.
        Text(dead.transform, "You died. R: back to the checkpoint, Esc: menu");
        var escape = Make("Escape text", 0, 0, null, typeof(RectTransform), typeof(EscapeText)).GetComponent<EscapeText>();
        escape.LerpTime = 5;
        escape.ShowTime = 2;
        Text(escape.transform, "Esc again: leave to the menu");
    }

    static void Text(Transform parent, string text) =>
        Make("Text", 0, 0, parent, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = text;

    static GameObject Make(string name, float x, float z, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // The parent is set before localPosition: the parent setter keeps the world position, so
        // setting localPosition after it makes x and z offsets from the parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, 0, z);
        return go;
    }

    static GameObject Thing(string title, float x, float z, string text, params Type[] actions)
    {
        var go = Make(title, x, z, null, actions);
        var examinable = go.AddComponent<Examinable>();
        examinable.radius = 1.5f;
        examinable.title = title;
        examinable.examineText = text;
        // Collects the ExamineAction components present now, in the order they were added; ones
        // added later are not in this array.
        examinable.actions = go.GetComponents<ExamineAction>();
        return go;
    }

    // A chest that turns the shield from one state into the next, once.
    static void Chest(float x, float z, int shieldState, string text)
    {
        var chest = Thing("Chest", x, z, "The chest is empty.", typeof(ExamineRequireSecret));
        var require = chest.GetComponent<ExamineRequireSecret>();
        require.equals = true;
        require.val = shieldState;
        var setSecret = chest.AddComponent<ExamineSetSecret>();
        setSecret.val = shieldState + 1;
        var setText = chest.AddComponent<ExamineSetText>();
        setText.val = text;
        var disable = chest.AddComponent<ExamineDisableComponent>();
        disable.gameObjectsToDisable = new[] { Make("Lid", 0, 0, chest.transform) };
        disable.disableMyExaminable = true;
        // setSecret, setText and disable were added after Thing collected the actions, so they are
        // reached only through the requirement's next actions.
        require.nextActions = new ExamineAction[] { setSecret, setText, disable };
    }

    static void Door(float z, string scene, float toZ, bool requiresGear)
    {
        var door = Thing("Door to " + scene, 0, z, "", typeof(ExamineDoor)).GetComponent<ExamineDoor>();
        door.Scene = scene;
        door.Pos = new Vector3(0, 0, toZ);
        door.RequiresGear = requiresGear;
    }

    static GameObject Heart(float x, float z)
    {
        var go = Make("Heart", x, z, null, typeof(SphereCollider), typeof(HeartPickup), typeof(Rotater));
        go.tag = "Heart";
        return go;
    }

    static GameObject Projectile(string name, bool blockable)
    {
        var go = Engine.Prefab(Make(name, 0, 0, null, typeof(SphereCollider), typeof(Projectile)));
        go.tag = "Projectile";
        go.GetComponent<SphereCollider>().radius = 0.25f;
        var projectile = go.GetComponent<Projectile>();
        projectile.Speed = 5;
        projectile.ReturnSpeed = 10;
        projectile.Lifetime = 3;
        projectile.canBeBlocked = blockable;
        return go;
    }

    // An enemy that walks between two waypoints, stopping at each to shoot.
    static T Enemy<T>(string name, float x, float z) where T : EnemyBehaviour
    {
        // The enemy's collider and behaviour, a Model child holding the renderer, and two Waypoint
        // children 2 units apart on local x.
        var go = Make(name, x, z, null, typeof(SphereCollider), typeof(T));
        go.tag = "Enemy";
        Make("Model", 0, 0, go.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
        Make("Waypoint", 0, 0, go.transform).tag = "Waypoint";
        Make("Waypoint", 2, 0, go.transform).tag = "Waypoint";
        var enemy = go.GetComponent<T>();
        // Defaults for every enemy; callers set other fields on the returned component.
        enemy.StopOnReachSubTarget = true;
        enemy.Speed = 2;
        enemy.RotateSpeed = 5;
        enemy.MaxHealth = 1;
        return enemy;
    }
}
