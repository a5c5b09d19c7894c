using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float DegreesPerSecond;

    public Vector3 axis = Vector3.up;

    public Rotate()
    {
        
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        transform.Rotate(axis, DegreesPerSecond*Time.deltaTime);
    }
}
