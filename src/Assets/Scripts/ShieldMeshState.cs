using UnityEngine;

public class ShieldMeshState : MonoBehaviour
{
    public GameObject[] objects, godobjects;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // ShieldState 1 shows objects, 2 shows godobjects, and any other value shows neither.
        foreach (var o in objects)
            o.SetActive(SaveManager.GetSecretType(SecretType.ShieldState) == 1);
        foreach (var o in godobjects)
            o.SetActive(SaveManager.GetSecretType(SecretType.ShieldState) == 2);
    }
}
