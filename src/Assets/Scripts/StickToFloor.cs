using UnityEngine;

public class StickToFloor : MonoBehaviour
{
    public float yPos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pins the height to yPos every frame; x and z stay free.
        transform.position = new Vector3(
            transform.position.x,
            yPos,
            transform.position.z);
    }
}
