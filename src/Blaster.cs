using UnityEngine;

/// <summary>
/// Sound helper that plays the clip named after its class ("Blaster" here, and so on for the
/// classes derived from it) from Resources with random pitch and volume on a fresh AudioSource.
/// </summary>
public class Blaster : MonoBehaviour
{
    public PlayingMode playingMode = PlayingMode.Shuffle;

    [Range(0f, 1f)]
    public float minVolume = 0f;

    [Range(0f, 1f)]
    public float maxVolume = 1f;

    [Range(0f, 2f)]
    public float maxPitchVariation = 1f;

    /// <summary>
    /// Sound effects to play
    /// </summary>
    AudioClip[] audioClips;

    /// <summary>
    /// Used to record the playback history of sound effects.
    /// </summary>
    int lastIndex = -1;

    void Start()
    {
        // Only one clip is loaded, so every mode ends up on index 0.
        audioClips = new AudioClip[1];
        audioClips[0] = Resources.Load<AudioClip>(GetType().Name);
    }

    /// <summary>
    /// Parameterized playback of AudioClip array
    /// </summary>
    public void PlaySFX()
    {
        switch (playingMode)
        {
            case PlayingMode.Sequential:
                lastIndex++;
                if (lastIndex == audioClips.Length)
                {
                    lastIndex = 0;
                }
                break;
            case PlayingMode.Shuffle:
                var previousIndex = lastIndex;
                // Draws until the index differs from the last one; with one clip that can never
                // happen, so once index 0 has been drawn the loop is skipped and it plays again.
                while (lastIndex == previousIndex && (previousIndex < 0 || audioClips.Length > 1))
                {
                    previousIndex = lastIndex;
                    lastIndex = Random.Range(0, audioClips.Length);
                }
                break;
            case PlayingMode.FullRandom:
                lastIndex = Random.Range(0, audioClips.Length);
                break;
        }

        var audioSource = gameObject.AddComponent<AudioSource>();
        // Pitch is 2 raised to a value in plus or minus maxPitchVariation, e.g. 1 gives pitch 0.5
        // to 2, up to an octave either way.
        audioSource.pitch = Mathf.Pow(2.0f, (maxPitchVariation * (2 * Random.value - 1f)));
        // Volume is spread evenly between minVolume and maxVolume.
        audioSource.volume = minVolume + (maxVolume - minVolume) * (Random.value);
        audioSource.loop = false;
        audioSource.clip = audioClips[lastIndex];
        audioSource.Play();
        if (!audioSource.loop)
        {
            // Each call adds its own AudioSource, removed once the clip has played at its pitch
            // (length / pitch), so overlapping plays do not cut each other off.
            Destroy(audioSource, audioClips[lastIndex].length / audioSource.pitch);
        }
    }

    /// <summary>
    /// Erase all AudioSource components.
    /// </summary>
    void StopLoops()
    {
        foreach (var audioSource in gameObject.GetComponents<AudioSource>())
        {
            Destroy(audioSource);
        }
    }

    public enum PlayingMode
    {
        Sequential,
        Shuffle,
        FullRandom,
    }
}
