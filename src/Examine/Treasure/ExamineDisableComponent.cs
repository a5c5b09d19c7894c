/*
 * Deactivates each listed GameObject and, if disableMyExaminable is set, switches off the
 * examining object's popup.
 */
using UnityEngine;

/// <summary>
/// Turning off game objects!!
/// </summary>
public class ExamineDisableComponent : ExamineAction
{
    public GameObject[] gameObjectsToDisable;

    public bool disableMyExaminable;

    public override void DoAction(Examinable examinable)
    {
        foreach (var obj in gameObjectsToDisable) { obj.SetActive(false); }

        if (disableMyExaminable)
        {
            examinable.ShowPopup = false;
        }
    }
}
