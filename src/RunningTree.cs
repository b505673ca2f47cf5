/*
 * Scenery that scrolls in -z at 20 units per second, is sized by Init, and is removed one second
 * after leaving the BattleField trigger.
 */
using UnityEngine;

public class RunningTree : MonoBehaviour
{
    Vector3 speed = new Vector3(0, 0, -20.0f);
    bool deleteFlag;
    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    public void Init(Vector3 scales)
    {
        transform.localScale = scales;
    }

    void Update()
    {
        m_Rigidbody.velocity = speed;
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("BattleField"))
        {
            // The flag keeps the delayed Destroy from being scheduled twice.
            if (!deleteFlag)
            {
                deleteFlag = true;
                Destroy(gameObject, 1.0f);
            }
        }
    }
}
