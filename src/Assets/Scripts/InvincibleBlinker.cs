using UnityEngine;

public class InvincibleBlinker : MonoBehaviour
{
    public float BlinkInterval;
    float flipTime;

    public Renderer[] mrs;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerHP.i.IsInvincible)
        {
            if (Time.time > flipTime)
            {
                flipTime = Time.time + BlinkInterval;

                // All renderers copy the first one's state, so mrs must not be empty and they
                // blink together.
                bool enable = !mrs[0].enabled;
                foreach (var mr in mrs)
                    mr.enabled = enable;
            }
        }
        else
        {
            // Forces renderers back on when invincibility ends, so none stays hidden.
            foreach (var mr in mrs)
                mr.enabled = true;
        }
    }
}
