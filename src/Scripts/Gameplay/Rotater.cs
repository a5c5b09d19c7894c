/*
 * Spins the object around RotateAxis at RotateSpeed degrees per second; the default 720 gives two
 * turns a second.
 */
using UnityEngine;

public class Rotater : MonoBehaviour
{
    public float RotateSpeed = 720;
    public Vector3 RotateAxis = Vector3.up;

    private void Start()
    {
        
    }

    private void Update()
    {
        transform.Rotate(RotateAxis, RotateSpeed * Time.deltaTime); // we should rotate
    }
}
