/*
 * Base for examine responses; subclasses override DoAction, which does nothing here.
 */
using UnityEngine;

public class ExamineAction : MonoBehaviour
{
    public virtual void DoAction(Examinable examinable)
    {
        
    }
}
