/*
 * Spins the object about axis by DegreesPerSecond, scaled by frame time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float DegreesPerSecond;

    public Vector3 axis = Vector3.up;

    private void Start()
    {
        
    }

    private void Update()
    {
        transform.Rotate(axis, DegreesPerSecond*Time.deltaTime);
    }
}
