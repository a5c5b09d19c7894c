// Stand-in of the Unity engine: colliders, camera, audio, animation, rendering and UI components.
// They keep the values set on them; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public float time;
        public readonly List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add((clip, volumeScale));
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays true here; Unity resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled = true;

        public Material[] materials
        {
            // Hands back the same Material objects; Unity's materials getter gives per-renderer
            // instance copies.
            get => (Material[])shared.Clone();
            set => shared = value;
        }
    }

    public class SkinnedMeshRenderer : Renderer { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace TMPro
{
    using UnityEngine;

    public enum TextAlignmentOptions { Left, TopLeft }

    public enum FontStyles { Normal, SmallCaps }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1);
        public TextAlignmentOptions alignment;
        public FontStyles fontStyle;
    }
}
