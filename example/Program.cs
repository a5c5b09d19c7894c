/*
 * Turns each input line into engine frames: the first word names the held keys joined by '+', or
 * '-' for none, and an optional second word gives the frame count. Scene builders are wrapped so
 * that a finished build raises loaded, and Listing prints the new scene's root objects and lowers
 * it again. After each line's frames, Status prints one line on the player, UI, music and enemies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does the engine player's part: loads the first scene, then holds the typed keys frame by frame
// and prints what the screen and speakers would give.
Scenes.Register();
bool loaded = false;
// ToArray copies the entries first, so the loop reads a fixed list while it replaces each builder.
foreach (var (name, build) in Engine.scenes.ToArray())
    Engine.scenes[name] = () => { build(); loaded = true; };
Engine.Load("Start");
// Lists the Start scene before any frame runs and clears loaded, so a later listing means a later
// build.
Listing();

string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith('#'))
        continue;
    var keys = new List<KeyCode>();
    foreach (var key in words[0] == "-" ? new string[0] : words[0].Split('+'))
    {
        // Enum.TryParse is case-sensitive here and also takes numbers; an unknown name is reported
        // and the other keys are still held.
        if (Enum.TryParse(key, out KeyCode code))
            keys.Add(code);
        else
            Console.WriteLine($"unknown key {key}");
    }
    // No count means one frame; zero or less runs no frame but still prints the status.
    int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
    for (int f = 0; f < frames && !Engine.quitRequested; f++)
    {
        Engine.Frame(keys.ToArray());
        // Sounds are only recorded on that source, so clearing them after printing keeps each one
        // to the frame it played in.
        foreach (var (clip, volume) in AudioManager.i.empty.played)
            Console.WriteLine($"{Time.time:0.00}s sound {clip?.name} at {volume}");
        AudioManager.i.empty.played.Clear();
        if (loaded)
            Listing();
    }
    Console.WriteLine(Status());
}
if (Engine.quitRequested)
    Console.WriteLine("quit");

void Listing()
{
    Console.WriteLine($"{Time.time:0.00}s scene {SceneManager.GetActiveScene().name}:");
    // Only root objects that are not UI: children and RectTransform objects are left out.
    foreach (var go in Engine.objects.Where(o => o.transform.parent == null && o.transform is not RectTransform))
        Console.WriteLine($"  {go.name} at {go.transform.position}");
    loaded = false;
}

static string Status()
{
    var status = new List<string> { $"{Time.time:0.00}s {SceneManager.GetActiveScene().name}" };
    var player = PlayerMovement.i;
    // A missing PlayerHP.i reads as a scene without a player; a missing PlayerMovement.i alone
    // reads as a dead player.
    if (PlayerHP.i == null)
        status.Add("no player");
    else if (player == null)
        status.Add("player dead");
    else
    {
        var model = player.GetComponent<PlayerModel>().CurrentModel;
        var shield = player.GetComponent<ShieldMeshState>();
        status.Add($"player at {player.transform.position} {player.currentState} HP {PlayerHP.i.HP}" +
            $" model {model.name}{(model.GetComponent<Renderer>().enabled ? "" : " (blink)")}" +
            $" {(shield.objects[0].activeSelf ? "shield" : shield.godobjects[0].activeSelf ? "god shield" : "no shield")}");
    }
    var objects = Engine.objects.ToArray();
    // One mark per HeartUI in object order: ♥ while its local y is below 100, else ·, so three
    // hearts with only the last at y 100 or more give "♥♥·".
    status.Add("hearts " + new string(objects.Select(o => o.GetComponent<HeartUI>()).Where(h => h != null)
        .Select(h => h.transform.localPosition.y < 100 ? '♥' : '·').ToArray()));
    if (TextboxBehaviour.i != null && TextboxBehaviour.i.transform.localPosition.y >= 0)
        status.Add($"textbox \"{TextboxBehaviour.i.textMeshPro.text}\"");
    foreach (var text in objects.Where(o => o.GetComponent<DeadText>() != null || o.GetComponent<EscapeText>() != null))
    {
        var tmp = text.GetComponentInChildren<TextMeshProUGUI>();
        if (tmp.color.a > 0.5f)
            status.Add($"\"{tmp.text}\"");
    }
    status.Add($"music {AudioManager.i.CurrentMusic} at {AudioManager.i.CurrentSource?.volume:0.00}");
    foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy"))
    {
        // Only enemies whose renderer has a material show the material name and the dragon phase.
        var material = enemy.GetComponentInChildren<Renderer>().materials.FirstOrDefault();
        status.Add($"{enemy.name} health {enemy.GetComponent<EnemyBehaviour>().health}{(material == null ? "" : $" material {material.name} phase {DragonBehaviour.phase}")}");
    }
    status.Add($"projectiles {GameObject.FindGameObjectsWithTag("Projectile").Length}");
    status.Add($"smoke {objects.Count(o => o.GetComponent<DestroyAfterTime>() != null)}");
    foreach (var pickup in objects.Where(o => o.GetComponent<HeartPickup>() != null || o.GetComponent<GearPickup>() != null))
        status.Add($"{pickup.name} facing {pickup.transform.TransformDirection(Vector3.forward)}");
    return string.Join(" | ", status);
}
