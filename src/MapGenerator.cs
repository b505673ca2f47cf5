using UnityEngine;

/// <summary>
/// Checks every 101 frames and drops a ground tile only while none is in the scene: MapController
/// wraps a tile back instead of removing it, so the one tile serves for the whole game.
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
        if (count == 0 && FindObjectOfType(typeof(MapController)) == null)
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
