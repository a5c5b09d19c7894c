using UnityEngine;

public class ExamineAction : MonoBehaviour
{
    public ExamineAction()
    {

    }

    public virtual void DoAction(Examinable examinable)
    {
        
    }
}
