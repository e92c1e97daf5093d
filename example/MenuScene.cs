using System;
using UnityBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The "Menu" scene as Unity would load it: the player's name and log-out, the login button,
/// play, the sound and music settings with the menu's music and sound effects, feedback, the
/// menu's viruses and quit.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        UIUtilities ui = Make.Common();

        DisplayPlayerName player = Make.Obj("PlayerName").AddComponent<DisplayPlayerName>();
        Make.Button("LogOut", null, player.LogOut);
        LoginButton toLogin = Make.Obj("GoToLogin").AddComponent<LoginButton>();
        On(toLogin.gameObject, toLogin.LoadLogin);
        ResetGame reset = Make.Obj("Play").AddComponent<ResetGame>();
        On(reset.gameObject, () =>
        {
            reset.ResetData();
            ui.LoadSceneWithLoading("Game");
        });

        ControlAudioSource music = Source("MenuMusic", AudioType.Music, Make.Clip("menuTheme", 600f));
        music.GetComponent<AudioSource>().Play();
        SoundEffect effects = Source("MenuSounds", AudioType.SoundEffect, null).gameObject.AddComponent<SoundEffect>();
        AudioClip click = Make.Clip("click", 0.2f);
        AudioSettings settings = Make.Obj("AudioSettings").AddComponent<AudioSettings>();
        settings.sound = Setting("Sound", AudioType.SoundEffect, ui.SwitchOnSound, () => GameManager.instance.GetIsSoundOn(), effects, click);
        settings.music = Setting("Music", AudioType.Music, ui.SwitchOnMusic, () => GameManager.instance.GetIsMusicOn(), effects, click);

        GameObject feedback = Make.Obj("Feedback");
        On(feedback, () => ui.LoadScene("Review"));
        feedback.AddComponent<Animator>().enabled = false;
        feedback.AddComponent<FeedbackPrompt>();

        GameObject[] viruses = new GameObject[4];
        Color[] colours = { new Color(0.2f, 0.4f, 1f), new Color(0.6f, 0.2f, 0.8f), new Color(0.2f, 0.8f, 0.3f), new Color(1f, 0.9f, 0.2f) };
        for (int i = 0; i < viruses.Length; i++)
        {
            MenuVirus virus = Make.At((VirusType)i + "MenuVirus", null, new Vector3(-6f + 4f * i, -3f, 0f), typeof(MeshRenderer)).AddComponent<MenuVirus>();
            virus.myType = (VirusType)i;
            (virus.blue, virus.purple, virus.green, virus.yellow) = (colours[0], colours[1], colours[2], colours[3]);
            viruses[i] = virus.gameObject;
        }
        Make.Obj("MenuAnimations").AddComponent<MenuAnimations>().viruses = viruses;

        Make.Button("Quit", null, ui.ExitApp);
    }

    /// <summary>Makes the object a button with that action.</summary>
    static void On(GameObject g, UnityAction onClick)
    {
        g.AddComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>An audio source that ControlAudioSource pauses and resumes with the setting.</summary>
    static ControlAudioSource Source(string name, AudioType type, AudioClip clip)
    {
        ControlAudioSource control = Make.Obj(name).AddComponent<ControlAudioSource>();
        control.audioType = type;
        control.GetComponent<AudioSource>().clip = clip;
        return control;
    }

    /// <summary>
    /// A setting's toggle (SoundToggle) and its On/Off label. SoundToggle and AudioSettings set the
    /// toggle to the stored value, so it differs from it only after a click: then the setting and
    /// the label switch and a click sounds (if sound is on).
    /// </summary>
    static Toggle Setting(string name, AudioType type, UnityAction switchSetting, Func<bool> stored, SoundEffect effects, AudioClip click)
    {
        Toggle toggle = Make.Toggle(name, null, true);
        toggle.gameObject.AddComponent<SoundToggle>().audioType = type;
        OnOffText label = Make.Obj(name + "State").AddComponent<OnOffText>();
        label.audioType = type;
        toggle.onValueChanged.AddListener(on =>
        {
            if (on != stored())
            {
                switchSetting();
                label.SwitchBetweenText();
                effects.PlayOneShot(click);
            }
        });
        return toggle;
    }
}
