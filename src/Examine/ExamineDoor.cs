/*
 * Sends the player through a door when examined, unless a gear is required and missing, in which
 * case the prompt text explains why. Otherwise it clears the text, stores the arrival position for
 * PlayerMovement and asks FadeManager to change scene.
 */
using UnityEngine;

public class ExamineDoor : ExamineAction
{
    public string Scene;
    public Vector3 Pos;

    public bool RequiresGear;

    public override void DoAction(Examinable examinable)
    {
        if (RequiresGear && !SaveManager.HasCurrentGear())
        {
            examinable.examineText = "A gear is needed to open this door.";
            return;
        }

        examinable.examineText = string.Empty;
        // Repeated examines during a scene change that is already under way are ignored.
        if (FadeManager.i.IsChanging) { return; }
        PlayerMovement.TeleportToCheckpointOnStart = true;
        PlayerMovement.TeleportPosition = Pos;

        FadeManager.i.ChangeScene(Scene);
    }
}
