using UnityEngine;
using UnityEngine.UI;
using UnityBase;

/// <summary>
/// Sets the audio settings 
/// </summary>
public class AudioSettings : MonoBehaviour
{
    [Editable("Toggles to represent the sound and/or music setting")]
    public Toggle sound;
    [Editable("Toggles to represent the sound and/or music setting")]
    public Toggle music;

    // Use this for initialization
    void Start()
    {

        // Assigning isOn raises the toggle's onValueChanged, so its listeners run once here with
        // the stored values.
        sound.isOn = GameManager.instance.GetIsSoundOn();
        music.isOn = GameManager.instance.GetIsMusicOn();
    }
}
