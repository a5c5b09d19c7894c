/*
 * Drives a full-screen Image fade. On Awake it fades from black to clear, and ChangeScene fades to
 * black, then loads the named scene. IsChanging is true for the whole fade, which blocks
 * overlapping scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    public static FadeManager i;
    public bool IsChanging { get; private set; }
    Image image;
    public float fadeTime;

    void Awake()
    {
        i = this;
        image = GetComponent<Image>();

        // Fade in
        StartCoroutine(SceneCoroutine(null, new Color(0, 0, 0, 1), new Color(0, 0, 0, 0)));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeScene(string newScene)
    {
        // Requests made during any fade, including the opening fade-in, are dropped.
        if (IsChanging)
            return;

        // Fade out
        StartCoroutine(SceneCoroutine(newScene, new Color(0, 0, 0, 0), new Color(0, 0, 0, 1)));
    }

    IEnumerator SceneCoroutine(string newScene, Color from, Color to)
    {
        IsChanging = true;
        float fadeStart = Time.time;
        while (Time.time < fadeStart + fadeTime)
        {
            // Example: with fadeTime 0.5, at 0.25 s in, the image is halfway between from and to.
            image.color = Color.Lerp(from, to, (Time.time - fadeStart) / fadeTime);

            yield return new WaitForEndOfFrame();
        }

        if (newScene != null)
            SceneManager.LoadScene(newScene);

        IsChanging = false;
    }
}
