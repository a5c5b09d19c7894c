using UnityEngine;

public class ExamineSaveGame : ExamineAction
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Examining this object makes a checkpoint through SaveManager. The examinable is not used.
    /// </summary>
    public override void DoAction(Examinable examinable)
    {
        SaveManager.MakeCheckpoint();
    }
}
