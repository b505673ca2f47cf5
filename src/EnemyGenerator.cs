/*
 * Spawns enemies at z = 10 on a fixed timer of stateTime seconds, choosing a lane by random draw;
 * each new enemy copies the generator's rotation.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    public GameObject enemy;
    public float stateTime = 1.0f;

    float stateCurrent;

    System.Random random = new System.Random();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        stateCurrent += Time.deltaTime;
        if (stateCurrent > stateTime)
        {
            stateCurrent = 0;

            Vector3? makePosition = null;
            // One of five equal draws per tick: 0 spawns nothing, 1 and 4 both use the centre
            // lane, 2 and 3 use x = 5 and x = -5, so the centre gets 2 in 5 ticks.
            switch (random.Next(0, 5))
            {
                case 1:
                    makePosition = new Vector3(0, 0, 10);
                    break;
                case 2:
                    makePosition = new Vector3(5, 0, 10);
                    break;
                case 3:
                    makePosition = new Vector3(-5, 0, 10);
                    break;
                case 4:
                    makePosition = new Vector3(0, 0, 10);
                    break;
            }

            if (makePosition != null)
            {
                Quaternion q = gameObject.transform.rotation;
                Instantiate(enemy, makePosition.Value, q);
            }
        }
    }
}
