using UnityEngine;

public class SmokeManager : MonoBehaviour
{
    public GameObject smoke;
    public static SmokeManager i;

    void Awake()
    {
        // The first instance persists across scenes; copies in scenes loaded later destroy
        // themselves.
        if (i != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        i = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void SpawnSmoke(Vector3 pos)
    {
        // With no manager, no smoke spawns and no error is raised.
        if (i == null)
            return;

        var o = Instantiate(i.smoke);
        o.transform.position = pos;
    }
}
