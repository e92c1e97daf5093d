using UnityEngine;
using UnityBase;

/// <summary>
/// Helper class for dynamic game sounds.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundEffect : MonoBehaviour {

    AudioSource audioSource;

	// Use this for initialization
	void Awake () {
        audioSource = GetComponent<AudioSource>();
	}

    /// <summary>
    /// Plays the clip once if sound is turned on.
    /// </summary>
    public void PlayOneShot(AudioClip clip)
    {
        // The setting is checked on each call, so a change applies from the next sound. A clip
        // already playing continues.
        if (GameManager.instance.GetIsSoundOn())
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
