/*
 * Leaving to the Menu takes two Escape presses. The first shows the child texts for ShowTime
 * seconds, and a second press within that window changes scene through FadeManager. Text alpha
 * eases toward shown or hidden each frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class EscapeText : MonoBehaviour
{
    public float LerpTime;
    Color originalColor;
    TextMeshProUGUI[] texts;

    public float ShowTime;
    float showUntil;

    bool IsShowing
    {
        get => Time.time < showUntil;
    }

    // Start is called before the first frame update
    void Start()
    {
        texts = GetComponentsInChildren<TextMeshProUGUI>();
        foreach (var t in texts)
        {
            t.color = new Color(t.color.r, t.color.g, t.color.b, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var t in texts)
        {
            var c = new Color(t.color.r, t.color.g, t.color.b, IsShowing ? 1 : 0);
            t.color = Color.Lerp(t.color, c, LerpTime * Time.deltaTime);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Outside the window, a press only opens it; pressing after it lapses opens it again
            // rather than leaving.
            if (!IsShowing)
            {
                showUntil = Time.time + ShowTime;
            }
            else
            {
                FadeManager.i.ChangeScene("Menu");
            }
        }
    }
}
