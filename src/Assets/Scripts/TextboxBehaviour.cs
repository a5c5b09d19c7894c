/*
 * Animates one shared textbox that any caller can take over. ShowText stops the running animation,
 * starts a new one and returns a fresh id. HideText slides the box away only while that id is
 * current. Small text is an icon title shown at once; large text widens the box and types itself
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextboxBehaviour : MonoBehaviour
{
    public static TextboxBehaviour i;
    Coroutine currentAnimation;
    public Image icon;
    public TextMeshProUGUI textMeshPro;

    int counter;
    int currentTextId;
    public int CurrentTextId
    {
        get => currentTextId;
    }

    void Awake()
    {
        i = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public int ShowText(string text, bool small)
    {
        if (currentAnimation != null)
            StopCoroutine(currentAnimation);

        currentAnimation = StartCoroutine(AnimationCoroutine(text, small));
        // Ids count up from 0, one per call, and the returned id becomes CurrentTextId.
        return currentTextId = counter++;
    }

    public void HideText(int id)
    {
        // Stale ids are ignored, so an earlier caller cannot hide newer text.
        if (currentTextId != id)
            return;

        if (currentAnimation != null)
            StopCoroutine(currentAnimation);

        currentAnimation = StartCoroutine(LeaveCoroutine());
        id = -1;
    }

    IEnumerator AnimationCoroutine(string text, bool small)
    {
        RectTransform rect = transform as RectTransform;
        rect.sizeDelta = small ?
            new Vector3(600, 150) :
            new Vector3(100, 200);
        icon.enabled = small;
        // Large text starts empty and is typed in after the box widens.
        textMeshPro.text = small ? text : string.Empty;
        textMeshPro.alignment = small ? TextAlignmentOptions.Left : TextAlignmentOptions.TopLeft;
        textMeshPro.fontStyle = small ? FontStyles.SmallCaps : FontStyles.Normal;

        // The box rises from y -200 to 100 or 120 over 0.1 s. The assignment after the loop lands
        // on the clamped end value.
        var move = new AnimatedValue<Vector3>(0.1f,
            new Vector3(0, -200, 0), new Vector3(0, small ? 100 : 120, 0));

        while (!move.IsDone)
        {
            rect.anchoredPosition3D = move.Val;

            yield return new WaitForEndOfFrame();
        }
        rect.anchoredPosition3D = move.Val;

        if (!small)
        {
            var size = new AnimatedValue<Vector3>(0.1f,
                rect.sizeDelta, new Vector3(1300, 200));

            while (!size.IsDone)
            {
                rect.sizeDelta = size.Val;

                yield return new WaitForEndOfFrame();
            }
            rect.sizeDelta = size.Val;


            float scrollSpeed = 0.02f;
            // Reveals one more character every 0.02 s or more, so 100 characters take at least 2
            // s.
            for (int i = 1; i <= text.Length; i++)
            {
                textMeshPro.text = text.Substring(0, i);
                yield return new WaitForSeconds(scrollSpeed);
            }
            textMeshPro.text = text;
        }
    }

    IEnumerator LeaveCoroutine()
    {
        RectTransform rect = transform as RectTransform;
        // Starting from the current height lets a hide during the rise slide down without a jump.
        var move = new AnimatedValue<Vector3>(0.3f,
            new Vector3(0, rect.anchoredPosition3D.y, 0), new Vector3(0, -200, 0));

        while (!move.IsDone)
        {
            rect.anchoredPosition3D = move.Val;

            yield return new WaitForEndOfFrame();
        }
    }
}
