/*
 * The player ship: it moves with raw input, banks while strafing, fires fan-shaped bursts, and is
 * clamped to the battlefield rectangle after each frame. It begins invincible and tinted until
 * inbincibleTime passes. On its first qualifying hit it costs a life, leaves an explosion, asks
 * the GameSceneManager for a respawn and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public float playerSpeed = 5.0f;

    public GameObject shotGameObject;
    public GameObject explosion;
    public float battleFiledWidth = 20.0f;
    public float battleFiledHeight = 20.0f;

    Rigidbody m_Rigidbody;
    float currentTime;
    GameSceneManager gameSceneManagaer;

    /// <summary>
    /// Starts true, paired with the tint set in Start; Update restores the saved colour when the
    /// timer ends.
    /// </summary>
    bool isInbincible = true;
    public float inbincibleTime = 1.0f;
    /// <summary>
    /// Latches the first hit so further triggers before Destroy takes effect cannot cost extra
    /// lives.
    /// </summary>
    bool isHit;

    Material material;
    Color color;

    Vector3 normalPosture = new Vector3(0.0f, 0.0f, 0.0f);
    Vector3 rightPosture = new Vector3(0.0f, 0.0f, -30.0f);
    Vector3 leftPosture = new Vector3(0.0f, 0.0f, 30.0f);

    bool isShooting;


    // Start is called before the first frame update
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        gameSceneManagaer = (GameSceneManager)FindObjectOfType(typeof(GameSceneManager));

        material = GetComponent<Renderer>().material;

        color = material.color;
        material.color = new Color(0.5f, 0.5f, 1f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // 入力に合わせて移動
        float x = Input.GetAxisRaw("Horizontal");
        float z = Input.GetAxisRaw("Vertical");
        Vector3 speed = new Vector3(playerSpeed * x, 0, playerSpeed * z);
        m_Rigidbody.velocity = speed;

        // Banks only at exactly plus or minus 1 on the axis; any other value leaves the ship
        // level.
        if (x == 1) gameObject.transform.eulerAngles = rightPosture;
        else if (x == -1) gameObject.transform.eulerAngles = leftPosture;
        else gameObject.transform.eulerAngles = normalPosture;

        // 入力に合わせて弾を発射
        if (Input.GetButtonDown("Fire3"))
        {
            // A new burst starts only after the previous one, cooldown included, has finished.
            if (!isShooting)
            {
                StartCoroutine("Shot");
            }
        }

        // 無敵フレーム管理
        if (isInbincible)
        {
            currentTime += Time.deltaTime;
            if (currentTime > inbincibleTime)
            {
                material.color = color;
                isInbincible = false;
            }
        }

    }

    /// <summary>
    /// A burst fires four waves at 10, 20, 30 and 40 degrees, 0.1 seconds apart, then waits 0.5
    /// seconds, about 0.8 seconds in all.
    /// </summary>
    IEnumerator Shot()
    {
        isShooting = true;
        makeShot(10f);
        yield return new WaitForSeconds(0.1f);
        makeShot(20f);
        yield return new WaitForSeconds(0.1f);
        makeShot(30f);
        yield return new WaitForSeconds(0.1f);
        makeShot(40f);
        yield return new WaitForSeconds(0.5f);
        isShooting = false;
    }

    void makeShot(float angle)
    {
        float radian = angle * Mathf.PI / 180;
        Quaternion q = gameObject.transform.rotation;
        // Straight shots sit at plus or minus (0.2 + angle / 100) in x, so 30 degrees gives plus
        // or minus 0.5; without Init, PlayerShot sends them along +z.
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(0.2f + angle/100f, 0, 0.4f), q);
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(-0.2f - angle / 100f, 0, 0.4f), q);
        // Angled pair: direction (sin, 0, cos) of the angle, so 30 degrees gives (0.5, 0, 0.87),
        // mirrored in x with yaw plus or minus angle.
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(0.5f, 0, 0.2f), q)
            .GetComponent<PlayerShot>().Init(
            new Vector3(Mathf.Sin(radian), 0, Mathf.Cos(radian)),
            new Vector3(0, angle, 0));
        Instantiate(shotGameObject, m_Rigidbody.position + new Vector3(-0.5f, 0, 0.2f), q)
            .GetComponent<PlayerShot>().Init(
            new Vector3(-Mathf.Sin(radian), 0, Mathf.Cos(-radian)),
            new Vector3(0, -angle, 0));
    }

    //画面からはみ出た時の処理
    void LateUpdate()
    {
        float x = m_Rigidbody.position.x;
        float z = m_Rigidbody.position.z;
        // Clamps to half the field each way, so a width of 20 keeps x within -10 to 10; y is
        // forced back to 0.
        if(x > battleFiledWidth / 2)
        {
            x = battleFiledWidth / 2;
        }
        if(x < -battleFiledWidth / 2)
        {
            x = -battleFiledWidth / 2;
        }
        if (z > battleFiledHeight / 2)
        {
            z = battleFiledHeight / 2;
        }
        if (z < -battleFiledHeight / 2)
        {
            z = -battleFiledHeight / 2;
        }
        m_Rigidbody.position = new Vector3(x, 0, z);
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
        if (collider.CompareTag("EnemyShot") || collider.CompareTag("Enemy"))
        {
            if (!isInbincible && !isHit)
            {
                // Set before anything else, as several triggers can arrive in one step before the
                // ship is gone.
                isHit = true;
                gameSceneManagaer.SubLife();
                Quaternion q = gameObject.transform.rotation;
                Instantiate(explosion, m_Rigidbody.position, q);
                gameSceneManagaer.makeInitPlayer();
                Destroy(gameObject);
            }
        }
    }
}
