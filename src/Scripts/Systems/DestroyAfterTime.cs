/*
 * Destroys its GameObject lifetime seconds after Start.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float lifetime;

    private void Start()
    {
        Destroy(this.gameObject, lifetime);
    }

    private void Update()
    {
        
    }
}
