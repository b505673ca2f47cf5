using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    Confirm_Cancel confirm_Cancel;
    // Start is called before the first frame update
    void Start()
    {
        confirm_Cancel = GetComponent<Confirm_Cancel>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each press starts another coroutine; repeated presses within the second play the sound
        // and load the scene again.
        if (Input.GetButtonDown("Fire3"))
        {
            StartCoroutine("LoadScene");
        }
    }
    
    IEnumerator LoadScene()
    {
        confirm_Cancel.PlaySFX();
        // Delay lets the confirm sound be heard before the scene change.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("GameScene");
    }
}
