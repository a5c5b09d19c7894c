/*
 * When a Player-tagged collider enters, calls SaveManager.GetCurrentGear, plays a sound and
 * destroys the pickup.
 */
using UnityEngine;

public class GearPickup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            SaveManager.GetCurrentGear();

            AudioManager.PlaySound("heart", 0.6f);
            Destroy(gameObject);
        }
    }
}
