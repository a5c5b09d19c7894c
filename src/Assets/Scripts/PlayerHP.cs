/*
 * Holds the player's hit points as a singleton. Each hit costs one HP and starts invincibilityTime
 * seconds of invincibility. Reaching zero destroys the player and leaves smoke.
 */
using UnityEngine;

public class PlayerHP : MonoBehaviour
{
    public static PlayerHP i;

    public int maxHP;
    public int HP { get; private set; }

    float invincibleUntil;
    public float invincibilityTime = 3;
    public bool IsInvincible
    {
        get => Time.time < invincibleUntil;
    }

    void Awake()
    {
        i = this;
        HP = maxHP;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TakeDamage()
    {
        AudioManager.PlaySound("hit");
        HP--;
        if (HP <= 0)
        {
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so transform is still readable here
            // for the smoke position.
            SmokeManager.SpawnSmoke(transform.position);
        }
        else
        {
            invincibleUntil = Time.time + invincibilityTime;
        }
    }

    public void AddHealth()
    {
        HP++;
        if (HP > maxHP)
            HP = maxHP;
    }
}
