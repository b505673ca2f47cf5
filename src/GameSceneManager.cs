/*
 * Holds the score and lives for a round, redraws both labels every frame, ends the round when
 * lives run out and schedules the player respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoBehaviour
{
    public Text scoreText;
    public Text lifeText;
    public GameObject initPlayerObject;

    int life = 3;
    int score;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = "倒した数：" + score.ToString();
        lifeText.text = "ライフ：" + life.ToString();
    }

    public void AddScore()
    {
        score += 1;
    }
    public void SubLife()
    {
        life -= 1;
        if (life == 0)
        {
            // The score is saved under the key score, which GameOverManager reads, before the
            // GameOver scene loads.
            PlayerPrefs.SetInt("score", score);
            PlayerPrefs.Save();
            SceneManager.LoadScene("GameOver");
        }
    }

    public void makeInitPlayer()
    {
        // The delay runs as a coroutine on this manager, not on the Player, since the Player
        // destroys itself right after calling this.
        StartCoroutine("initPlayer");
    }

    IEnumerator initPlayer()
    {
        yield return new WaitForSeconds(1f);
        Instantiate(initPlayerObject);
    }
}
