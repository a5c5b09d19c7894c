/*
 * Flips the player's model toggle as an examine action; PlayerModel applies it on its next Update.
 */
using UnityEngine;

public class ExamineChangeSex : ExamineAction
{
    public override void DoAction(Examinable examinable)
    {
        PlayerModel pm = PlayerMovement.i.GetComponent<PlayerModel>();

        pm.MaleToggle = !pm.MaleToggle;
    }
}
