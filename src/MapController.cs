/*
 * Scrolls a ground tile in -z at 20 units per second and, once it reaches z = -20, moves it back
 * to (0, -15, 0) so it repeats.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{

    Vector3 speed = new Vector3(0, 0, -20.0f);
    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        m_Rigidbody.velocity = speed;
    }

    private void LateUpdate()
    {
        if (transform.position.z <= -20)
        {
            Vector3 pos = new Vector3(0, -15, 0);
            transform.position = pos;
        }
    }
}
