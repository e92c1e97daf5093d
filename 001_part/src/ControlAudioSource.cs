/*
 * Pauses or resumes the attached AudioSource according to GameManager's music or sound-effect
 * setting, chosen by audioType. Start applies the current setting once. After that, Update polls
 * GameManager every frame and reapplies the setting only when the matching change check returns
 * true.
 */
using UnityEngine;
using UnityBase;

[RequireComponent(typeof(AudioSource))]

public class ControlAudioSource : MonoBehaviour
{
    AudioSource source;
    public AudioType audioType;

    // Start is called before the first frame update
    void Start()
    {
        // source must be assigned here, before the switch calls below, because both of them use
        // it.
        source = GetComponent<AudioSource>();

        // Each source follows its own setting from the start.
        if (audioType == AudioType.Music)
        {
            SwitchOnMusic();
        }
        else
        {
            // Any type other than Music takes the sound-effect setting here.
            SwitchOnSound();
        }
    }

    // Update is called once per frame
    void Update()
    {
        DecideAudioSetting();
    }

    void DecideAudioSetting()
    {
        switch (audioType)
        {
            case AudioType.Music:
                if (GameManager.instance.CheckMusicSettingChange())
                {
                    SwitchOnMusic();
                }
                break;
            case AudioType.SoundEffect:
                if (GameManager.instance.CheckSoundSettingChange())
                {
                    SwitchOnSound();
                }
                break;
        }
    }

    void SwitchOnMusic()
    {
        if (GameManager.instance.GetIsMusicOn() == false)
        {
            // Pause rather than Stop keeps the playback position, so UnPause resumes where it left
            // off.
            source.Pause();
        }
        else
        {
            source.UnPause();
        }
    }

    void SwitchOnSound()
    {
        if (GameManager.instance.GetIsSoundOn() == false)
        {
            source.Pause();
        }
        else
        {
            source.UnPause();
        }
    }
}
