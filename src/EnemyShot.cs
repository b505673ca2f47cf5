/*
 * A homing enemy shot that steers toward the player for up to seekTime seconds, then flies
 * straight until lifeTime ends it. Each frame it sets an angular velocity from its facing and the
 * player's direction, then drives itself along its negative forward axis at shotSpeed.
 */
using UnityEngine;

public class EnemyShot : MonoBehaviour
{
    public float shotSpeed = 11.0f;
    public float lifeTime = 5.0f;
    public float maxAngularVelocitySpeed = 1.0f;
    public float seekTime = 3.0f;

    float currentTime;
    Rigidbody m_Rigidbody;

    /// <summary>
    /// Once false it never returns to true: a missing player, seekTime passing or leaving
    /// BattleField ends homing for good.
    /// </summary>
    bool isFocusing = true;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Flamethrower>().PlaySFX();
        m_Rigidbody = GetComponent<Rigidbody>();
        Destroy(gameObject, lifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        Vector3 velocity = transform.forward;

        Player player = (Player)FindObjectOfType(typeof(Player));
        Vector3 shotSpeedVector;
        // 自機位置から自分位置への単位ベクトルを求める
        if (player != null && isFocusing && currentTime < seekTime)
        {
            Vector3 playerPosition = player.GetComponent<Rigidbody>().position;
            Vector3 distanceVector = m_Rigidbody.position - playerPosition;
            distanceVector /= distanceVector.magnitude;
            // Turn rate is the cross product of facing and the unit vector from player to shot,
            // times pi, with y clamped to plus or minus maxAngularVelocitySpeed: facing (0, 0, 1)
            // with d = (1, 0, 0) gives (0, pi, 0), clamped to (0, 1, 0).
            Vector3 angleVelocity = Vector3.Cross(velocity, distanceVector);
            angleVelocity *= Mathf.PI;
            if (angleVelocity.y > maxAngularVelocitySpeed)
            {
                angleVelocity = new Vector3(0, maxAngularVelocitySpeed, 0);
            }
            if (angleVelocity.y < -maxAngularVelocitySpeed)
            {
                angleVelocity = new Vector3(0, -maxAngularVelocitySpeed, 0);
            }
            m_Rigidbody.angularVelocity = angleVelocity;
        }
        else
        {
            m_Rigidbody.angularVelocity = new Vector3(0, 0, 0);
            isFocusing = false;
        }
        // Forward is reread after the turn; motion is opposite to it, so turning forward toward
        // the player-to-shot direction brings the shot toward the player.
        velocity = transform.forward;
        shotSpeedVector = velocity / velocity.magnitude * shotSpeed * -1;
        m_Rigidbody.velocity = shotSpeedVector;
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
        if (collider.CompareTag("BattleField"))
        {
            // Leaving BattleField ends homing; leaving BattleField_Outer removes the shot.
            isFocusing = false;
        }
        if (collider.CompareTag("BattleField_Outer"))
        {
            Destroy(gameObject);
        }
    }
}
