using UnityEngine;

public class ExamineToggleAudio : ExamineAction
{
    public bool music;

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
        // When music is false, ToggleSound runs instead of ToggleMusic.
        if(music)
            AudioManager.ToggleMusic();
        else
            AudioManager.ToggleSound();
    }
}
