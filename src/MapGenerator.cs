using UnityEngine;

/// <summary>
/// Drops a new ground tile every 101 frames, so spacing depends on frame rate.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    public GameObject map1;

    int count;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Quaternion q = Quaternion.Euler(0, 0, 0);
        if (count == 0)
        {
            Vector3 pos = new Vector3(0, -15, 15);
            Instantiate(map1, pos, q);
        }
        count++;
        if(count > 100)
        {
            count = 0;
        }
    }
}
