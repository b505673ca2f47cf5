/*
 * A rocket that accelerates along a direction set by Init, plays its launch sound at Start, and
 * vanishes on touching the player or leaving the BattleField_Outer zone.
 */
using UnityEngine;

public class EnemyRocket : MonoBehaviour
{
    public float acceralate = 1.0f;
    public float maxAcc = 10.0f;

    Vector3 shotSpeedVector = Vector3.zero;
    float acc;

    Rigidbody m_Rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rocket_Launcher>().PlaySFX();
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    public void Init(Vector3 speedHead, Vector3 angles)
    {
        shotSpeedVector = speedHead / speedHead.magnitude;
        transform.eulerAngles = angles;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        // Without Init the vector is zero, so the rocket falls back to pushing toward -z.
        if (shotSpeedVector == Vector3.zero)
        {
            shotSpeedVector = new Vector3(0, 0, 1);
        }
        // Acceleration grows by acceralate every physics step up to maxAcc: with 1 and 10 it
        // reaches the cap on the tenth step; the force points against the stored vector.
        acc += acceralate;
        if (acc > maxAcc)
        {
            acc = maxAcc;
        }
        m_Rigidbody.AddForce(-acc * shotSpeedVector, ForceMode.Acceleration);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("BattleField_Outer"))
        {
            Destroy(gameObject);
        }
    }
}
