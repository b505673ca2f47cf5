/*
 * Each frame, with 1-in-10 odds, spawns one of four tree prefabs at a random x along the far edge
 * (z = 15, y = -15), with random spin and random size.
 */
using UnityEngine;

public class TreeGenerator : MonoBehaviour
{

    public GameObject tree1;
    public GameObject tree2;
    public GameObject tree3;
    public GameObject tree4;

    System.Random random = new System.Random();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (random.Next(0, 10) == 0)
        {
            // 向きをランダムで
            Quaternion q = Quaternion.Euler(-90, 0, random.Next(0, 360));
            // 初期位置
            Vector3 pos = new Vector3(random.Next(-15, 15), -15, 15);
            // 大きさ
            float x = random.Next(30, 100) / 100f;
            float y = random.Next(30, 100) / 100f;
            // Next excludes its upper bound, so x positions run -15 to 14 and each size factor
            // 0.30 to 0.99; the first factor scales both x and y, the second z.
            Vector3 scale = new Vector3(x, x, y);


            // Init is called straight after Instantiate, so the scale is set before the tree's
            // Start runs.
            switch (random.Next(4))
            {
                case 0:
                    Instantiate(tree1, pos, q).GetComponent<RunningTree>().Init(scale);
                    break;
                case 1:
                    Instantiate(tree2, pos, q).GetComponent<RunningTree>().Init(scale);
                    break;
                case 2:
                    Instantiate(tree3, pos, q).GetComponent<RunningTree>().Init(scale);
                    break;
                case 3:
                    Instantiate(tree4, pos, q).GetComponent<RunningTree>().Init(scale);
                    break;
            }
        }
    }
}
