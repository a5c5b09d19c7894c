/*
 * When this action runs, it replaces the examined object's examineText with val.
 */
using UnityEngine;

public class ExamineSetText : ExamineAction
{
    [TextArea]
    public string val;

    public override void DoAction(Examinable examinable)
    {
        examinable.examineText = val;
    }
}
