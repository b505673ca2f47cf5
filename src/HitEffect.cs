using UnityEngine;

/// <summary>
/// Short-lived hit effect: plays its sound once and removes itself after lifeTime seconds.
/// </summary>
public class HitEffect : MonoBehaviour
{
    public float lifeTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Metal_Impact>().PlaySFX();
        Destroy(gameObject, lifeTime);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
