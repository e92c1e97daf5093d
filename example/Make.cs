/*
 * Creates named Unity game objects, optionally parented and given components, so that each scene
 * builder can set up an object in one line. Every maker except Clip starts from Obj and then adds
 * or sets one component or flag. Common makes the objects each scene starts with: a data-manager
 * object holding three components, marked as a prefab and handed to LoadData, plus the orientation
 * and UI-utility objects.
 */
using System;
using UnityBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// One-line makers for the objects that the scene builders put together.
/// </summary>
public static class Make
{
    /// <summary>The sign-in service's address: LOGIN_SERVER_URL, else this machine's port 5080.</summary>
    public static string LoginServerUrl
    {
        get
        {
            // The fallback applies only when the variable is unset, and the variable is read again
            // on each access.
            return Environment.GetEnvironmentVariable("LOGIN_SERVER_URL") ?? "http://127.0.0.1:5080";
        }
    }

    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        // With no parent, the object stays at the scene's root.
        if (parent != null)
        {
            g.transform.parent = parent;
        }
        return g;
    }

    /// <summary>A world object at a position.</summary>
    public static GameObject At(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject g = Obj(name, parent, components);
        g.transform.position = position;
        return g;
    }

    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        // Every panel has a RectTransform, and the text screen in Program lists a panel only when
        // it has one and also has children.
        GameObject g = Obj(name, parent, typeof(RectTransform));
        // An inactive panel hides its children until a Switch or Next action activates it.
        g.SetActive(active);
        return g;
    }

    public static Text Text(string name, Transform parent, string value = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = value;
        return t;
    }

    public static InputField Input(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<InputField>();
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button b = Obj(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, Transform parent, bool isOn)
    {
        Toggle t = Obj(name, parent).AddComponent<Toggle>();
        t.isOn = isOn;
        return t;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // The clip is mono at 1000 samples per second, so 0.2 seconds gives 200 samples, and the
        // cast drops any fraction of a sample.
        AudioClip clip = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        return clip;
    }

    /// <summary>
    /// What every scene holds first: LoadData with the dataManager prefab (HandleLogin, GameManager
    /// and PlayerSaveHandler), the OrientationController and a UIUtilities for the buttons.
    /// </summary>
    public static UIUtilities Common()
    {
        GameObject dataManager = Obj("DataManager", null, typeof(HandleLogin), typeof(GameManager), typeof(PlayerSaveHandler));
        // Setting the URL here means LOGIN_SERVER_URL redirects sign-in in every scene that calls
        // Common.
        dataManager.GetComponent<HandleLogin>().serverURL = LoginServerUrl;
        Host.MarkPrefab(dataManager);

        Obj("LoadData").AddComponent<LoadData>().dataManager = dataManager;
        Obj("Orientation").AddComponent<OrientationController>();
        return Obj("UIUtilities").AddComponent<UIUtilities>();
    }
}
