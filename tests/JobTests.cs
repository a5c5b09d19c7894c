using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job of the game, played through the example's scenes.
public class JobTests
{
    [Fact]
    public void Start_LoadsTheMenuFadesInAndPlaysDungeon()
    {
        Play.Start();
        Assert.Equal("Menu", Play.Scene);
        var fade = FadeManager.i.GetComponent<Image>();
        Assert.True(fade.color.a > 0.9f);

        Play.Frames(40);
        Assert.True(fade.color.a < 0.1f);
        Assert.Equal("Dungeon", AudioManager.i.CurrentMusic);
        Assert.Equal(0.5f, AudioManager.i.CurrentSource.volume);
    }

    [Fact]
    public void Walk_MovesRelativeToTheCameraTurnsAndRolls()
    {
        Play.Start();
        Play.Walk(KeyCode.D, 2);
        Assert.Equal(2, Play.Player.x, 1);
        Assert.True(Vector3.Angle(PlayerMovement.i.transform.TransformDirection(Vector3.forward), Vector3.right) < 5);

        Play.Frames(1, KeyCode.E);
        Play.Frames(60);
        Play.Walk(KeyCode.W, 2);
        Assert.Equal(0, Play.Player.x, 1);
        Assert.Equal(0, Play.Player.z, 1);

        Play.Frames(15, KeyCode.W, KeyCode.Space);
        Assert.Contains("roll", Play.Sounds);
        Assert.Equal(-3, Play.Player.x, 1);
    }

    [Fact]
    public void Examine_ShowsTheTitleTypesTheTextAndHides()
    {
        Play.NewGame();
        Play.Walk(KeyCode.W, 4);
        Assert.Equal("Sign", Play.Text);

        Play.Frames(1, KeyCode.F);
        Assert.Contains("read", Play.Sounds);
        var text = "Find the shield, beat the monsters and take their gear to the door behind you.";
        Play.Frames(30);
        Assert.StartsWith(Play.Text, text);
        Assert.InRange(Play.Text.Length, 1, text.Length - 1);
        Play.Frames(180);
        Assert.Equal(text, Play.Text);

        Play.Frames(1, KeyCode.F);
        Assert.Equal("Sign", Play.Text);
        Play.Walk(KeyCode.S, 3);
        Play.Frames(30);
        Assert.True(TextboxBehaviour.i.transform.localPosition.y < 0);
    }

    [Fact]
    public void Menu_ContinueNewGameCharacterAndQuit()
    {
        Play.Start();
        Play.Walk(KeyCode.W, 4);
        Play.Examine();
        Assert.Equal("Menu", Play.Scene);

        Play.Walk(KeyCode.W, 4);
        Play.Examine();
        Assert.Equal("Level1", Play.Scene);
        Assert.Equal(Vector3.zero, Play.Player);

        Play.Restart();
        Play.Walk(KeyCode.W, 4);
        Play.Examine();
        Assert.Equal("Level1", Play.Scene);

        Play.Restart();
        Play.Walk(KeyCode.W, 20);
        Play.Examine();
        Play.Restart();
        Assert.True(PlayerMovement.i.GetComponent<PlayerModel>().Male.activeSelf);
        Assert.False(PlayerMovement.i.GetComponent<PlayerModel>().Female.activeSelf);
        Play.Walk(KeyCode.W, 24);
        Play.Examine();
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void SoundSettings_SwitchMusicAndEffectsAndAreKept()
    {
        Play.Start();
        Play.Walk(KeyCode.W, 12);
        Play.Examine();
        Assert.Equal(0, AudioManager.i.CurrentSource.volume);
        Play.Walk(KeyCode.W, 4);
        Play.Examine();

        Play.Restart();
        Assert.Equal(0, AudioManager.i.CurrentSource.volume);
        Play.Walk(KeyCode.W, 4);
        Play.Examine();
        Assert.Empty(Play.Sounds);
    }

    [Fact]
    public void Checkpoint_BringsTheDeadPlayerBackWithR()
    {
        Play.NewGame();
        Play.Walk(KeyCode.A, 4);
        Play.Walk(KeyCode.W, 4);
        Play.Examine();
        Assert.Equal("Game saved.", Play.Text);
        for (int hit = 0; hit < 3; hit++)
            PlayerHP.i.TakeDamage();
        Play.Frames(1);
        Assert.True(PlayerMovement.i == null);

        Play.Frames(1, KeyCode.R);
        Play.Frames(60);
        Assert.Equal("Level1", Play.Scene);
        Assert.True(Vector3.Distance(new Vector3(-4, 0, 4), Play.Player) < 0.01f);
    }

    [Fact]
    public void Door_NeedsTheGearOfThisPlaythrough()
    {
        Play.NewGame();
        Play.Walk(KeyCode.S, 4);
        Play.Examine();
        Assert.Equal("A gear is needed to open this door.", Play.Text);

        foreach (var enemy in Play.Tagged("Enemy"))
        {
            enemy.GetComponent<EnemyBehaviour>().TakeDamage();
            Play.Frames(1);
        }
        var gear = Play.Find<GearPickup>().transform.position;
        Play.Walk(KeyCode.W, gear.z + 4);
        Play.Walk(KeyCode.D, gear.x);
        Assert.Contains("heart", Play.Sounds);
        Play.Walk(KeyCode.A, gear.x);
        Play.Walk(KeyCode.S, gear.z + 4);
        Play.Examine();
        Assert.Equal("Lair", Play.Scene);

        Play.Restart();
        Play.Walk(KeyCode.W, 8);
        Play.Examine();
        Play.Walk(KeyCode.S, 4);
        Play.Examine();
        Assert.Equal("Level1", Play.Scene);
        Assert.Equal("A gear is needed to open this door.", Play.Text);
    }

    [Fact]
    public void Treasure_ChestsGiveTheShieldThenTheGodShield()
    {
        Play.NewGame();
        var shield = PlayerMovement.i.GetComponent<ShieldMeshState>();
        Play.Walk(KeyCode.D, 4);
        Play.Walk(KeyCode.W, 4);
        Play.Examine();
        Assert.Equal("You found a shield! Hold Shift to block.", Play.Text);
        Assert.True(shield.objects[0].activeSelf);
        Assert.False(Engine.objects.First(o => o.name == "Lid").activeSelf);
        Play.Walk(KeyCode.S, 3);
        Play.Walk(KeyCode.W, 3);
        Assert.NotEqual("Chest", Play.Text);

        SaveManager.GetCurrentGear();
        Play.Walk(KeyCode.S, 4);
        Play.Walk(KeyCode.A, 4);
        Play.Walk(KeyCode.S, 4);
        Play.Examine();
        Play.Walk(KeyCode.A, 4);
        Play.Examine();
        Assert.Equal("The shield glows: it is a god shield now.", Play.Text);
        shield = PlayerMovement.i.GetComponent<ShieldMeshState>();
        Assert.True(shield.godobjects[0].activeSelf);
        Assert.False(shield.objects[0].activeSelf);

        Play.Restart();
        Play.Walk(KeyCode.W, 8);
        Play.Examine();
        Assert.False(PlayerMovement.i.GetComponent<ShieldMeshState>().godobjects[0].activeSelf);
    }

    [Fact]
    public void Shield_DeflectsABlockableProjectileBackToItsShooter()
    {
        Play.NewGame();
        SaveManager.SetSecretType(SecretType.ShieldState, 1);
        Play.Walk(KeyCode.W, 18);
        Play.Block();
        Assert.Contains("block", Play.Sounds);
        Assert.Equal(PlayerMovement.PlayerState.Blocking, PlayerMovement.i.currentState);
        Play.Frames(60);
        Assert.DoesNotContain(Play.Tagged("Enemy"), e => e.name == "Slime");
        Assert.Contains("enemy_dead", Play.Sounds);
    }

    [Fact]
    public void Health_HitsHeartsAndDeath()
    {
        Play.NewGame();
        Play.Fire(false, 2);
        Play.Frames(30);
        Assert.Equal(2, PlayerHP.i.HP);
        Assert.Contains("hit", Play.Sounds);
        var renderer = PlayerMovement.i.GetComponent<PlayerModel>().CurrentModel.GetComponent<Renderer>();
        bool blinked = false;
        for (int f = 0; f < 30; f++)
        {
            Play.Frames(1);
            blinked |= !renderer.enabled;
        }
        Assert.True(blinked);
        Assert.Equal(2, Engine.objects.Count(o => o.GetComponent<HeartUI>() != null && o.transform.localPosition.y < 100));

        Play.Fire(false, 2);
        Play.Frames(30);
        Assert.Equal(2, PlayerHP.i.HP);

        Object.Instantiate(Play.Find<HeartPickup>());
        Play.Walk(KeyCode.A, 4);
        Play.Walk(KeyCode.W, 8);
        Assert.Equal(3, PlayerHP.i.HP);
        Assert.DoesNotContain(Engine.objects, o => o.GetComponent<HeartPickup>() != null);

        int smoke = Engine.objects.Count(o => o.GetComponent<DestroyAfterTime>() != null);
        for (int hit = 0; hit < 3; hit++)
            PlayerHP.i.TakeDamage();
        Play.Frames(1);
        Assert.True(PlayerMovement.i == null);
        Assert.Equal(smoke + 1, Engine.objects.Count(o => o.GetComponent<DestroyAfterTime>() != null));
    }

    [Fact]
    public void Enemies_WalkShootDieAndTheLastDropsTheGear()
    {
        Play.NewGame();
        var skeleton = Play.Enemy("Skeleton");
        var volleys = new System.Collections.Generic.List<bool>();
        int seen = 0;
        float farthest = 0;
        for (int f = 0; f < 600 && volleys.Count < 3; f++)
        {
            Play.Frames(1);
            farthest = System.Math.Max(farthest, skeleton.transform.position.x);
            var shot = Play.Tagged("Projectile").Select(p => p.GetComponent<Projectile>()).Where(p => p.shooter == skeleton.transform).ToArray();
            if (shot.Length > seen)
                volleys.Add(shot.Last().canBeBlocked);
            seen = shot.Length;
        }
        Assert.Equal(new[] { false, false, true }, volleys);
        Assert.True(farthest > 17.5f);

        Play.Enemy("Slime").GetComponent<EnemyBehaviour>().TakeDamage();
        Play.Frames(1);
        Assert.Contains("enemy_dead", Play.Sounds);
        Play.Enemy("Bat").GetComponent<EnemyBehaviour>().TakeDamage();
        Play.Frames(1);
        Assert.DoesNotContain(Engine.objects, o => o.GetComponent<GearPickup>() != null);
        skeleton.GetComponent<EnemyBehaviour>().TakeDamage();
        Play.Frames(1);
        Assert.Equal(skeleton.transform.position.x, Play.Find<GearPickup>().transform.position.x);
    }

    [Fact]
    public void Dragon_PhasesMusicAndDeath()
    {
        Play.Lair();
        Play.Frames(12);
        Assert.Equal("Dungeon", AudioManager.i.CurrentMusic);
        SaveManager.SetSecretType(SecretType.ShieldState, 2);
        var dragon = Play.Enemy("Dragon").GetComponent<DragonBehaviour>();
        Play.Frames(60, KeyCode.LeftShift);
        Assert.Equal("Okuro Midi", AudioManager.i.CurrentMusic);

        Play.Block();
        Play.Frames(60, KeyCode.LeftShift);
        Assert.Equal(3, dragon.health);
        Assert.Single(Engine.objects, o => o.GetComponent<HeartPickup>() != null);
        dragon.TakeDamage();
        for (int f = 0; f < 600 && DragonBehaviour.phase < 1; f++)
            Play.Frames(1, KeyCode.LeftShift);
        Play.Frames(60, KeyCode.LeftShift);
        Assert.Equal("End", AudioManager.i.CurrentMusic);
        Play.Frames(360, KeyCode.LeftShift);
        Assert.Equal(2, DragonBehaviour.phase);
        Assert.Equal("Dragon transformed", dragon.meshRenderer.materials[0].name);
        Assert.Equal("HikariIntro", AudioManager.i.CurrentMusic);
        Play.Frames(180, KeyCode.LeftShift);
        Assert.Equal("Hikari", AudioManager.i.CurrentMusic);

        dragon.TakeDamage();
        dragon.TakeDamage();
        Assert.Equal(3, DragonBehaviour.phase);
        Play.Frames(1);
        Assert.Empty(Play.Tagged("Projectile"));
        Assert.Empty(Play.Tagged("Enemy"));
    }

    [Fact]
    public void Leave_EscapeTwiceOrDeadGoesToTheMenu()
    {
        Play.NewGame();
        Play.Frames(1, KeyCode.Escape);
        Play.Frames(30);
        Assert.True(Play.Find<EscapeText>().GetComponentInChildren<TextMeshProUGUI>().color.a > 0.5f);
        Play.Frames(1, KeyCode.Escape);
        Play.Frames(60);
        Assert.Equal("Menu", Play.Scene);

        for (int hit = 0; hit < 3; hit++)
            PlayerHP.i.TakeDamage();
        Play.Frames(10);
        Play.Frames(1, KeyCode.Escape);
        Play.Frames(60);
        Assert.Equal("Menu", Play.Scene);
        Assert.False(PlayerMovement.i == null);
    }

    [Fact]
    public void Effects_SmokeVanishesAndPickupsSpin()
    {
        Play.NewGame();
        SmokeManager.SpawnSmoke(Vector3.zero);
        var puff = Engine.objects.Last();
        var heart = Play.Find<HeartPickup>().transform;
        var gear = Object.Instantiate(Play.Enemy("Slime").GetComponent<DropOnDestroy>().item).transform;
        var facing = heart.rotation * Vector3.right + gear.rotation * Vector3.right;
        Play.Frames(50);
        Assert.False(puff == null);
        Assert.NotEqual(facing, heart.rotation * Vector3.right + gear.rotation * Vector3.right);
        Play.Frames(20);
        Assert.True(puff == null);
    }
}

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void RequireSecret_RunsItsActionsOnlyWhenTheSecretMatches()
    {
        Play.Start();
        var require = new GameObject("Chest").AddComponent<ExamineRequireSecret>();
        var set = require.gameObject.AddComponent<ExamineSetSecret>();
        set.type = SecretType.FocusPlant;
        set.val = 1;
        require.nextActions = new ExamineAction[] { set };

        require.equals = true;
        require.val = 1;
        require.DoAction(null);
        Assert.Equal(0, SaveManager.GetSecretType(SecretType.FocusPlant));
        require.equals = false;
        require.val = 0;
        require.DoAction(null);
        Assert.Equal(0, SaveManager.GetSecretType(SecretType.FocusPlant));
        require.val = 1;
        require.DoAction(null);
        Assert.Equal(1, SaveManager.GetSecretType(SecretType.FocusPlant));
    }

    [Fact]
    public void Shield_LateBlockDestroysOnlyGodShieldStopsNonBlockable()
    {
        Play.NewGame();
        SaveManager.SetSecretType(SecretType.ShieldState, 1);
        var late = Play.Fire(true, 6);
        Play.Frames(90, KeyCode.LeftShift);
        Assert.True(late == null);
        Assert.Equal(3, PlayerHP.i.HP);
        Assert.DoesNotContain("block", Play.Sounds);

        Play.Fire(false, 3);
        Play.Frames(1);
        Play.Frames(60, KeyCode.LeftShift);
        Assert.Equal(2, PlayerHP.i.HP);

        SaveManager.SetSecretType(SecretType.ShieldState, 2);
        Play.Frames(200);
        var stopped = Play.Fire(false, 3);
        Play.Frames(60, KeyCode.LeftShift);
        Assert.True(stopped == null);
        Assert.Equal(2, PlayerHP.i.HP);
        Assert.DoesNotContain("block", Play.Sounds);
    }
}
