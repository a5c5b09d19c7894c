using UnityEngine;

public class ExamineResetGame : ExamineAction
{
    public Vector3 defaultPos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void DoAction(Examinable examinable)
    {
        // This only rewrites saved data; no scene loads until ReloadCheckpoint runs.
        SaveManager.ResetGame("Level1", defaultPos);
    }
}
