using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{
    public Text scoreText;
    /// <summary>
    /// Delay before input is accepted, so a button held from gameplay does not skip the screen at
    /// once.
    /// </summary>
    public float stateTime = 1.0f;

    float currentTime;

    // Start is called before the first frame update
    void Start()
    {
        // Returns 0 if no score was ever saved.
        int score = PlayerPrefs.GetInt("score");
        scoreText.text = "スコア：" + score.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime > stateTime)
        {
            if (Input.GetButtonDown("Fire3"))
            {
                SceneManager.LoadScene("TitleScene");
            }
        }
    }
}
