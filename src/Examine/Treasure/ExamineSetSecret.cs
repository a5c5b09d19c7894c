/*
 * Stores val as the saved value of the chosen secret type when examined.
 */
using UnityEngine;

/// <summary>
/// Set secret type!
/// </summary>
public class ExamineSetSecret : ExamineAction
{
    public int val;
    public SecretType type;

    public override void DoAction(Examinable examinable)
    {
        SaveManager.SetSecretType(type, val);
    }
}
