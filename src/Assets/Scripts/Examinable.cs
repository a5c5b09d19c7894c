/*
 * Lets the player examine this object within radius. Entering shows the title in the shared
 * textbox. F runs actions, shows examineText with a sound and runs postActions, and another F
 * returns to the title. Leaving hides the text this object last showed.
 */
using UnityEngine;

public class Examinable : MonoBehaviour
{
    public bool DrawSphere = true;
    public float radius;
    public string title;
    [TextArea]
    public string examineText;

    public ExamineAction[] actions;
    public ExamineAction[] postActions;
    bool inRangeLastFrame;
    int lastTextId;
    bool clicked;

    public string ActivateSound = "read";
    [HideInInspector]
    public bool ShowPopup = true;

    bool InRange
    {
        get => Vector3.Distance(PlayerMovement.i.transform.position, transform.position) < radius;
    }

    bool ExamineTextBlank
    {
        get => examineText == string.Empty;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (PlayerMovement.i == null)
            return;

        bool canInteract = Input.GetKeyDown(KeyCode.F);

        // When another caller shows text, CurrentTextId changes, so this object ignores F until
        // re-entry shows its title again.
        bool textIsSame = TextboxBehaviour.i.CurrentTextId == lastTextId;
        if (!inRangeLastFrame && InRange && ShowPopup)
        {
            ShowTitle();
        }
        else if (InRange && !clicked && canInteract && textIsSame && ShowPopup)
        {
            foreach (var a in actions)
                a.DoAction(this);

            // With a blank examineText, clicked is not set, so the next F runs the actions again
            // instead of returning to the title.
            if (!ExamineTextBlank)
            {
                lastTextId = TextboxBehaviour.i.ShowText(examineText, small: false);
                clicked = true;
            }

            AudioManager.PlaySound(ActivateSound, 0.35f);

            foreach (var pa in postActions)
                pa.DoAction(this);
        }
        else if (InRange && clicked && canInteract && textIsSame && ShowPopup)
        {
            ShowTitle();
        }
        else if (inRangeLastFrame && !InRange)
        {
            // TextboxBehaviour hides the box only if it still shows this object's id.
            TextboxBehaviour.i.HideText(lastTextId);
        }

        inRangeLastFrame = InRange;
    }

    void ShowTitle()
    {
        lastTextId = TextboxBehaviour.i.ShowText(title, small: true);
        clicked = false;
    }

    void OnDrawGizmos()
    {
        if (!DrawSphere)
            return;

        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
