/*
 * A player bullet that moves at a fixed velocity from Init or, without it, along +z; it plays its
 * sound at Start and is removed after lifeTime, on hitting an enemy or on leaving BattleField.
 */
using UnityEngine;

public class PlayerShot : MonoBehaviour
{
    Vector3 shotSpeedVector = Vector3.zero;

    public float shotSpeed = 15.0f;
    public float lifeTime = 5.0f;
    public GameObject hitEffect;
    Rigidbody m_Rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Blaster>().PlaySFX();
        m_Rigidbody = GetComponent<Rigidbody>();
        Destroy(gameObject, lifeTime);
    }

    public void Init(Vector3 speedHead, Vector3 angles)
    {
        // Direction is normalized then scaled by shotSpeed, so (0.5, 0, 0.87) at 15 gives about
        // (7.5, 0, 13).
        speedHead /= speedHead.magnitude;
        shotSpeedVector = shotSpeed * speedHead;
        transform.eulerAngles = angles;
    }

    // Update is called once per frame
    void Update()
    {
        // A zero vector means Init was never called, as for Player's straight shots.
        if(shotSpeedVector == Vector3.zero)
        {
            shotSpeedVector = new Vector3(0, 0, shotSpeed);
        }
        m_Rigidbody.velocity = shotSpeedVector;
    }

    //接触判定
    private void OnCollisionEnter(Collision collision)
    {
    }

    //接触判定
    private void OnCollisionExit(Collision collision)
    {
    }

    //接触判定
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Enemy"))
        {
            Quaternion q = gameObject.transform.rotation;
            Instantiate(hitEffect, m_Rigidbody.position, q);
            Destroy(gameObject);
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("BattleField"))
        {
            Destroy(gameObject);
        }
    }
}
