/*
 * Gates other examine actions on a saved secret: it reads the value for type from SaveManager and
 * runs nextActions in order. They run only when that value equals val (equals true) or differs
 * from it (equals false).
 */
using UnityEngine;

/// <summary>
/// Doing things depending on whether something is the value!
/// </summary>
public class ExamineRequireSecret : ExamineAction
{
    public SecretType type;
    public bool equals;
    public int val;
    public ExamineAction[] nextActions;

    public override void DoAction(Examinable examinable)
    {
        var currentVal = SaveManager.GetSecretType(type);

        if (equals && val != currentVal) { return; }
        if (!equals && val == currentVal) { return; }

        foreach (var action in nextActions)
        {
            action.DoAction(examinable);
        }
    }
}
