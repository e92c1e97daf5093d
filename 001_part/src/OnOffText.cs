/*
 * Shows "On" or "Off" for the music or sound-effect setting read from GameManager at Start, then
 * flips the label on each SwitchBetweenText call without reading the setting again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase;

/// <summary>
/// This is the class that indicates if the button is On or Off
/// </summary>
[RequireComponent(typeof(Text))]
public class OnOffText : MonoBehaviour {

    Text onOffText;
    public AudioType audioType;

    // Use this for initialization
    void Awake () {
        Debug.Log("Sound: " + GameManager.instance.GetIsSoundOn());
        // Fetched in Awake so the Text is ready before Start writes to it; RequireComponent
        // ensures it exists.
        onOffText = GetComponent<Text>();
	}
	
	void Start () {

        switch (audioType)
        {
            case AudioType.Music:
                Debug.Log("Music Setting Text");
                if (GameManager.instance.GetIsMusicOn())
                {
                    Debug.Log("Setting on");
                    onOffText.text = "On";
                }
                else
                {
                    Debug.Log("Setting off");
                    onOffText.text = "Off";
                }
                break;
            case AudioType.SoundEffect:
                if (GameManager.instance.GetIsSoundOn())
                {
                    onOffText.text = "On";
                }
                else
                {
                    onOffText.text = "Off";
                }
                break;
            // Any other audioType leaves the label's text unchanged.
            default:
                break;
        }
    }

    public void SwitchBetweenText()
    {
        // Any text other than exactly "On", including an unset label, becomes "On".
        if (onOffText.text == "On")
        {
            onOffText.text = "Off";
        }
        else
        {
            onOffText.text = "On";
        }


    }
	
    void Update()
    {
        Debug.Log("Music: " + GameManager.instance.GetIsMusicOn());
    }
}
