/*
 * A temporary respawn ship: tinted, it glides in +z at playerSpeed for stateTime seconds, then
 * spawns playerObject where it is and removes itself.
 */
using UnityEngine;

public class InitPlayer : MonoBehaviour
{
    public GameObject playerObject;
    public float playerSpeed = 5.0f;
    public float stateTime = 1.0f;

    float currentTime;
    Rigidbody m_Rigidbody;
    Material material;
    Color color;


    // Start is called before the first frame update
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        material = GetComponent<Renderer>().material;

        color = material.color;
        material.color = new Color(0.5f, 0.5f, 1f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 frontSpeed = new Vector3(0, 0, playerSpeed);
        m_Rigidbody.velocity = frontSpeed;

        currentTime += Time.deltaTime;
        if(currentTime > stateTime)
        {
            Quaternion q = gameObject.transform.rotation;
            // Spawned at this ship's position and rotation, and this object is destroyed in the
            // same frame.
            Instantiate(playerObject, m_Rigidbody.position, q);
            Destroy(gameObject);
        }
    }
}
