using UnityEngine;

/// <summary>
/// Spawns something when the object is destroyed.
/// </summary>
public class DropOnDestroy : MonoBehaviour
{
    public GameObject item;
    public float chance;
    public bool onlyLast;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// EnemyBehaviour calls this through SendMessage before Destroy, so this enemy still counts.
    /// That is why onlyLast checks for more than 1.
    /// </summary>
    private void GetKilled()
    {
        if (onlyLast && GameObject.FindGameObjectsWithTag("Enemy").Length > 1) { return; }

        // A chance of 1 always drops. A chance of 0 drops only when Range returns exactly 0.
        if (Random.Range(0f, 1f) <= chance)
        {
            var obj = Instantiate(item);
            obj.transform.position = new Vector3(transform.position.x, obj.transform.position.y, transform.position.z);
        }
    }
}
