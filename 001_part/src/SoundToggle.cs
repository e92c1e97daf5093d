using UnityEngine;
using UnityEngine.UI;
using UnityBase;

/// <summary>
/// Handles what the sound effect toggle displays.
/// </summary>
public class SoundToggle : MonoBehaviour
{

    Toggle sound;
    public AudioType audioType;

    // Use this for initialization
    void Awake()
    {
        // Needs a Toggle on the same object. Any audio type other than SoundEffect follows the
        // music setting.
        sound = GetComponent<Toggle>();
        if (audioType == AudioType.SoundEffect)
        {
            // Assigning isOn raises onValueChanged during Awake.
            sound.isOn = GameManager.instance.GetIsSoundOn();
        }
        else
        {
            sound.isOn = GameManager.instance.GetIsMusicOn();
        }
    }

    void Update()
    {
        Debug.Log(sound.isOn);
    }
}
