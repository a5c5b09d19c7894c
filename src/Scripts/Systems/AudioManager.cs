/*
 * Persistent audio singleton: the first instance survives scene loads and later ones destroy
 * themselves. Music uses one AudioSource component per track, and the first enabled one counts as
 * current. Each frame Update picks a track from the active scene and the dragon's phase and calls
 * PlayMusic. PlayMusic starts the ChangeSong coroutine unless that track is already current or a
 * change is running. Sound effects are one-shots on the separate empty source, using clips loaded
 * from Resources/SFX.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Linq;
using System.Collections;

/// <summary>
/// Handles playing music and sound effects
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Music volume is forced to 0 while music is toggled off, so playback keeps running silently.
    /// </summary>
    private float CurrentVolume => MusicToggle ? MusicVolume : 0;
    private static bool MusicToggle = true;
    private static bool SoundToggle = true;

    public static AudioManager i;

    public float MusicVolume = 0.5f;
    public AudioSource empty;
    public string CurrentMusic => CurrentSource == null ? string.Empty : CurrentSource.clip.name;
    public AudioSource CurrentSource => sources.FirstOrDefault(source => source.enabled);
    private AudioSource[] sources;
    private AudioClip[] clips;
    public float FadeSpeed;
    public bool LoadMenu;

    private bool looped;
    private bool changingSong;

    private void Awake()
    {
        if (i != null)
        { 
            Destroy(this.gameObject);
            return; 
        }

        i = this;
        DontDestroyOnLoad(this.gameObject);

        // The empty source is excluded so it is never treated as a music track.
        sources = GetComponents<AudioSource>().Where(source => source != empty).ToArray();
        clips = Resources.LoadAll<AudioClip>("SFX/");

        // Saved preferences default to 1 (on) when they were never set.
        MusicToggle = PlayerPrefs.GetInt("playmusic", 1) != 0;
        SoundToggle = PlayerPrefs.GetInt("playsound", 1) != 0;

        PlayMusic("Dungeon", true);

        if (LoadMenu) { SceneManager.LoadScene("Menu"); }
    }

    #region On/Off buttons

    public static void ToggleMusic()
    {
        MusicToggle = !MusicToggle;
        PlayerPrefs.SetInt("playmusic", MusicToggle ? 1 : 0);

        // Only the enabled source is changed; the others get CurrentVolume when ChangeSong enables
        // them.
        foreach (var source in i.sources)
        {
            if (source.enabled)
            {
                source.volume = i.CurrentVolume;
            }
        }
    }

    public static void ToggleSound()
    {
        SoundToggle = !SoundToggle;
        PlayerPrefs.SetInt("playsound", SoundToggle ? 1 : 0);
    }

    #endregion

    private void Update()
    {
        // Outside the Lair the default is Dungeon, with a fade.
        var instant = false;
        var wanted = "Dungeon";

        var active = SceneManager.GetActiveScene().name;

        if (active == "Lair")
        {
            wanted = "Okuro Midi";

            // Phase 2 plays an intro once and then a looping track, switching instantly.
            if (DragonBehaviour.phase == 2)
            {
                instant = true;
                wanted = looped ? "Hikari" : "HikariIntro";

                // Rewinds the intro before it starts so it plays from the beginning.
                if (wanted == "HikariIntro" && !looped && CurrentMusic != "HikariIntro")
                { sources.FirstOrDefault(source => source.clip.name == "HikariIntro").time = 0; }

                // Within 0.1 s of the intro's end, the loop track is rewound and chosen; looped
                // then stays true, so this manager never picks the intro again.
                if (CurrentMusic == "HikariIntro" && CurrentSource.time > CurrentSource.clip.length - 0.1f)
                {
                    sources.FirstOrDefault(source => source.clip.name == "Hikari").time = 0;
                    wanted = "Hikari";
                    looped = true;
                }
            }
            else if (DragonBehaviour.phase == 3 || DragonBehaviour.phase == 1)
            {
                wanted = "End";
            }
        }

        PlayMusic(wanted, instant);
    }

    public static void PlayMusic(string song, bool instant)
    {
        // Requests made while a change is running are dropped, but Update repeats its request
        // every frame, so the latest wanted track is played once the change ends.
        if (i.CurrentMusic == song || i.changingSong) { return; }
        i.changingSong = true;
        i.StartCoroutine(i.ChangeSong(song, instant));
    }

    private IEnumerator ChangeSong(string newSong, bool instant)
    {
        // Only the first enabled source fades out, losing FadeSpeed volume per second until it
        // drops to 0.01 or below.
        if (!instant)
        {
            foreach (var source in sources)
            {
                if (source.enabled)
                {
                    while (source.volume > 0.01f)
                    {
                        source.volume -= Time.deltaTime * FadeSpeed;
                        yield return new WaitForEndOfFrame();
                    }
                    break;
                }
            }
        }

        // All sources are disabled before the new track is enabled, so a name with no matching
        // clip leaves silence.
        foreach (var source in sources) { source.enabled = false; }

        foreach (var source in sources)
        {
            if (source.clip.name == newSong)
            {
                source.enabled = true;

                if (!instant)
                {
                    source.volume = 0;

                    // Fades in until within 0.01 of CurrentVolume; the line after it then sets the
                    // exact value.
                    while (source.volume < CurrentVolume - 0.01f)
                    {
                        source.volume += Time.deltaTime * FadeSpeed;
                        yield return new WaitForEndOfFrame();
                    }
                }

                source.volume = CurrentVolume;
                break;
            }
        }

        changingSong = false;
    }

    #region Sound Effects

    /// <summary>
    /// Does nothing before the manager exists or while sound is off.
    /// </summary>
    public static void PlaySound(string name, float vol = 1)
    {
        if (i == null) { return; }
        if (!SoundToggle) { return; }

        // The empty source is set to full volume so that vol alone sets how loud the one-shot is.
        i.empty.enabled = true;
        i.empty.volume = 1;
        i.empty.PlayOneShot(i.clips.FirstOrDefault(clip => clip.name == name), vol);
    }

    #endregion
}
