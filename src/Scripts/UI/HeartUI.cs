/*
 * Health icon that slides out of view when the player's HP drops below its slot number.
 */
using UnityEngine;

public class HeartUI : MonoBehaviour
{
    public float outsideOffset;
    public float lerpSpeed;

    private int hp;
    private RectTransform rect;
    private Vector3 start;

    private void Start()
    {
        // The slot is the icon's 1-based position among its siblings, so the third child gets hp
        // 3.
        hp = 1;
        foreach (Transform child in transform.parent)
        {
            if (child == transform) { break; }
            hp++;
        }

        rect = transform as RectTransform;
        start = rect.anchoredPosition3D;
    }

    private void Update()
    {
        // At HP 2, icon 3 eases outsideOffset upward and icons 1 and 2 stay at their start
        // positions.
        var target = PlayerHP.i.HP >= hp ? start : start + Vector3.up * outsideOffset;
        rect.anchoredPosition3D = Vector3.Lerp(rect.anchoredPosition3D, target, lerpSpeed * Time.deltaTime);
    }
}
