/*
 * An enemy ship that wanders in short random moves, fires twin-shot volleys or rockets, and dies
 * after enough player hits. Update draws a new velocity every stateTime seconds and, on a rare
 * draw, starts one of two coroutines that share the isShooting flag, so attacks never overlap.
 * Trigger callbacks track the BattleField_Inner zone, which gates firing, and remove the enemy on
 * leaving BattleField or when hp reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int hp = 5;
    public float enemySpeed = 5.0f;
    public float stateTime = 1.0f;

    System.Random random = new System.Random();

    public GameObject shotGameObject;
    public GameObject explosion;
    public GameObject shotRocket;

    GameSceneManager gameSceneManagaer;

    Rigidbody m_Rigidbody;
    float stateCurrent;

    /// <summary>
    /// Roll poses: the ship banks 30 degrees about z while strafing, -30 for +x and +30 for -x, and
    /// is level otherwise.
    /// </summary>
    Vector3 normalPosture = new Vector3(0.0f, 0.0f, 0.0f);
    Vector3 rightPosture = new Vector3(0.0f, 0.0f, -30.0f);
    Vector3 leftPosture = new Vector3(0.0f, 0.0f, 30.0f);

    /// <summary>
    /// Starts true so a new enemy can fire at once; only exiting and re-entering the
    /// BattleField_Inner trigger changes it afterwards.
    /// </summary>
    bool isBattleField_Inner = true;

    float xSpeed;
    float zSpeed;

    bool isShooting;

    // Start is called before the first frame update
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        gameSceneManagaer = (GameSceneManager)FindObjectOfType(typeof(GameSceneManager));
        zSpeed = -enemySpeed;
    }

    // Update is called once per frame
    void Update()
    {
        stateCurrent += Time.deltaTime;
        if (stateCurrent > stateTime)
        {
            // Each tick picks one of five moves with equal odds: 0 stop, 1 +z, 2 +x banked, 3 -z,
            // 4 -x banked; both speeds are cleared first so only one axis moves.
            stateCurrent = 0;
            xSpeed = 0;
            zSpeed = 0;
            switch (random.Next(0, 5))
            {
                case 0:
                    xSpeed = 0;
                    zSpeed = 0;
                    gameObject.transform.eulerAngles = normalPosture;
                    break;
                case 1:
                    gameObject.transform.eulerAngles = normalPosture;
                    zSpeed = enemySpeed;
                    break;
                case 2:
                    gameObject.transform.eulerAngles = rightPosture;
                    xSpeed = enemySpeed;
                    break;
                case 3:
                    gameObject.transform.eulerAngles = normalPosture;
                    zSpeed = -enemySpeed;
                    break;
                case 4:
                    gameObject.transform.eulerAngles = leftPosture;
                    xSpeed = -enemySpeed;
                    break;
                default:
                    gameObject.transform.eulerAngles = normalPosture;
                    break;
            }

        }

        Vector3 speed = new Vector3(xSpeed, 0, zSpeed);
        m_Rigidbody.velocity = speed;

        // A 1-in-100 draw each frame starts an attack, but only when none is running and the enemy
        // is inside the inner zone; of those, 4 in 10 are rockets and 6 in 10 are volleys.
        if (random.Next(0, 100) == 0 && !isShooting && isBattleField_Inner)
        {
            if (random.Next(0, 10) < 4)
            {
                // Coroutines are started by name, so renaming Rocket or Shot must be matched in
                // these strings.
                StartCoroutine("Rocket");
            }
            else
            {
                StartCoroutine("Shot");
            }
        }
    }

    IEnumerator Rocket()
    {
        isShooting = true;
        Vector3 shotSpeedVector = Vector3.zero;
        // 自機位置から自分位置への単位ベクトルを求める
        Player player = (Player)FindObjectOfType(typeof(Player));
        if (player != null)
        {
            Vector3 playerPosition = player.GetComponent<Rigidbody>().position;
            // Enemy position minus player position, normalized, is a unit vector from the player
            // to the enemy; EnemyRocket pushes along its negative, toward where the player stood
            // at launch.
            shotSpeedVector = m_Rigidbody.position - playerPosition;
            shotSpeedVector /= shotSpeedVector.magnitude;
        }
        else
        {
            shotSpeedVector = new Vector3(0, 0, 1);
        }
        // Yaw in degrees of that vector, measured from +z toward +x: for example (1, 0, 0) gives
        // atan2(1, 0) = 90 degrees.
        float yAngle = Mathf.Atan2(shotSpeedVector.x, shotSpeedVector.z) * 180 / Mathf.PI;

        Quaternion q = gameObject.transform.rotation;
        Instantiate(
            shotRocket,
            m_Rigidbody.position,
            q
            ).GetComponent<EnemyRocket>().
            Init(
                shotSpeedVector,
                new Vector3(0, yAngle, 0)
            );
        yield return new WaitForSeconds(2f);
        isShooting = false;
    }

    IEnumerator Shot()
    {
        isShooting = true;

        Quaternion q = gameObject.transform.rotation;
        // Three pairs of shots, 0.5 to either side, 0.33 seconds apart, each pair placed at the
        // enemy's position at that moment.
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(0.5f, 0, 0), q);
        Instantiate(shotGameObject, m_Rigidbody.position - new Vector3(0.5f, 0, 0), q);
        yield return new WaitForSeconds(0.33f);
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(0.5f, 0, 0), q);
        Instantiate(shotGameObject, m_Rigidbody.position - new Vector3(0.5f, 0, 0), q);
        yield return new WaitForSeconds(0.33f);
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(0.5f, 0, 0), q);
        Instantiate(shotGameObject, m_Rigidbody.position - new Vector3(0.5f, 0, 0), q);
        // Cooldown before isShooting clears, so a volley blocks new attacks for about 2.66 seconds
        // in all.
        yield return new WaitForSeconds(2f);
        isShooting = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("BattleField_Inner"))
        {
            isBattleField_Inner = true;
        }
        if (collider.CompareTag("PlayerShot"))
        {
            // Each PlayerShot contact costs one hp, so the default 5 takes five hits.
            hp -= 1;
            if (hp == 0)
            {
                // Checked with == so that only the shot that takes hp to 0 scores: Destroy waits
                // for the end of the frame, and several shots may arrive in the same step.
                gameSceneManagaer.AddScore();
                Quaternion q = gameObject.transform.rotation;
                Instantiate(explosion, m_Rigidbody.position, q);
                Destroy(gameObject);
            }
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("BattleField_Inner"))
        {
            isBattleField_Inner = false;
        }
        // Leaving the outer BattleField trigger removes the enemy with no score and no explosion.
        if (collider.CompareTag("BattleField"))
        {
            Destroy(gameObject);
        }
    }
}
