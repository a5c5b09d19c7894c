/*
 * While the player object is gone, fades in and grows the child texts, and hides them otherwise,
 * easing toward the target each frame. While the texts are shown, R reloads the last checkpoint
 * and Escape fades to the Menu scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DeadText : MonoBehaviour
{
    public float LerpTime;
    Color originalColor;
    TextMeshProUGUI[] texts;
    Vector3 startScale;
    public float hiddenScale;

    // Start is called before the first frame update
    void Start()
    {
        startScale = transform.localScale;

        texts = GetComponentsInChildren<TextMeshProUGUI>();
        foreach (var t in texts)
        {
            // Texts start fully transparent, so nothing shows before the player dies.
            t.color = new Color(t.color.r, t.color.g, t.color.b, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the player object is destroyed, as PlayerHP does at zero HP, Unity's overloaded
        // null check reports PlayerMovement.i as null.
        bool isDead = PlayerMovement.i == null;

        foreach (var t in texts)
        {
            var c = new Color(t.color.r, t.color.g, t.color.b, isDead ? 1 : 0);
            // Each frame closes a fixed share of the remaining gap. With LerpTime 5 at 60 fps,
            // about 8% closes per frame, so alpha approaches its target gradually.
            t.color = Color.Lerp(t.color, c, LerpTime * Time.deltaTime);
        }

        // Hidden size is the Start scale times hiddenScale.
        transform.localScale = Vector3.Lerp(transform.localScale, startScale * (isDead ? 1f : hiddenScale), LerpTime * Time.deltaTime);

        if(isDead)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                SaveManager.ReloadCheckpoint();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                FadeManager.i.ChangeScene("Menu");
            }
        }
    }
}
