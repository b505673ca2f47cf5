using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows elapsed seconds since the scene started, unrounded, on this object's Text.
/// </summary>
public class TimeCounter : MonoBehaviour
{
    Text timeText;
    float time;

    string preTimeText = "Time : ";

    // Start is called before the first frame update
    void Start()
    {
        timeText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // float.ToString prints all available digits, so the number changes length as it runs.
        timeText.text = preTimeText + time.ToString();
    }
}
