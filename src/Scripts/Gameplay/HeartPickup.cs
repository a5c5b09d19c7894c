/*
 * When a Player-tagged collider enters, plays a sound, destroys the pickup and calls
 * PlayerHP.i.AddHealth.
 */
using UnityEngine;

public class HeartPickup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            AudioManager.PlaySound("heart", 0.6f);

            Destroy(gameObject);
            PlayerHP.i.AddHealth();
        }
    }
}
