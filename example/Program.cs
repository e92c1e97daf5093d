using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity plays: builds each scene's objects, runs the frames and takes the
/// player's typed commands, printing the screen as text after each.
/// </summary>
public static class Example
{
    /// <summary>The exceptions already shown on the screen.</summary>
    static int shownExceptions;

    public static void Main()
    {
        // Unity seeds Random differently on each run; the tests keep the stand-in's fixed seed.
        UnityEngine.Random.InitState(Environment.TickCount);
        Register();
        Host.Start("Login");
        Console.WriteLine(Screen());

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            Console.WriteLine(Execute(line));
        }
    }

    /// <summary>
    /// Registers the builder of each scene that the scripts load.
    /// </summary>
    public static void Register()
    {
        shownExceptions = 0;
        Host.RegisterScene("Login", LoginScene.Build);
        Host.RegisterScene("Menu", MenuScene.Build);
        Host.RegisterScene("Loading", LoadingScene.Build);
        Host.RegisterScene("Review", ReviewScene.Build);
        Host.RegisterScene("Game", GameScene.Build);
    }

    /// <summary>
    /// Runs one typed command and returns the screen after it, or what was wrong with it.
    /// </summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string error = words.Length == 0 ? "no command" : Run(words);
        // Let the frame's scene loads happen, web answers arrive and short delays pass before the
        // screen is shown; an answer may send the next request (a confirmed code or a new password
        // logs in). A dropped colour is taken in the next physics step (every 0.02 s, not every
        // frame) and shows 0.1 s later, so the command runs eleven frames (about 0.18 s).
        Host.Step();
        for (int i = 0; i < 2; i++)
        {
            Host.WaitForRequests();
            Host.Step(5);
        }
        return error == null ? Screen() : error + "\n" + Screen();
    }

    static string Run(string[] words)
    {
        string command = words[0];
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Host.Run(seconds);
            return null;
        }
        if (words.Length < 2 || (command != "type" && command != "click" && command != "tap" && command != "drag"))
        {
            return "commands: type NAME TEXT, click NAME, tap NAME, drag NAME ONTO, wait SECONDS, quit";
        }

        GameObject target = Find(words[1]);
        if (target == null)
        {
            return "nothing named " + words[1] + " on the screen";
        }

        switch (command)
        {
            case "type":
                InputField field = target.GetComponent<InputField>();
                if (field == null || !field.IsInteractable())
                {
                    return words[1] + " takes no typing";
                }
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit.Invoke(field.text);
                return null;
            case "click":
                return Host.Click(target) ? null : words[1] + " takes no clicks";
            case "tap":
                Host.Press(target);
                Host.Step();
                Host.Release(target);
                return null;
            default:
                GameObject onto = words.Length > 2 ? Find(words[2]) : null;
                if (onto == null)
                {
                    return "drag NAME ONTO: nothing named " + (words.Length > 2 ? words[2] : "") + " on the screen";
                }
                Host.Press(target);
                Host.Step();
                Vector3 viewport = Camera.main.WorldToViewportPoint(onto.transform.position);
                Host.MousePosition = new Vector3(viewport.x * UnityEngine.Screen.width, viewport.y * UnityEngine.Screen.height, 0);
                Host.Step(10);
                Host.Release(onto);
                return null;
        }
    }

    /// <summary>
    /// The first active object of that name.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>
    /// The screen as text: the scene and its orientation, then the active texts, fields, buttons
    /// (animating or not), toggles, panels, the graph's waves and the world objects that take a
    /// tap or a drag.
    /// </summary>
    public static string Screen()
    {
        string orientation = UnityEngine.Screen.orientation == ScreenOrientation.Portrait ? "portrait" : "landscape";
        StringBuilder screen = new StringBuilder("== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " (" + orientation + ") ==\n");
        UnityEngine.Object.FindObjectOfType<ColourReadout>()?.Refresh();
        foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<InputField>() is InputField field)
            {
                screen.AppendLine("input " + g.name + ": \"" + field.text + "\"" + (field.IsInteractable() ? "" : " (off)"));
            }
            else if (g.GetComponent<Button>() is Button button)
            {
                screen.AppendLine("button " + g.name + (button.IsInteractable() ? "" : " (off)") + (g.GetComponent<Animator>() is Animator a && a.enabled ? " (animating)" : ""));
            }
            else if (g.GetComponent<Toggle>() is Toggle toggle)
            {
                screen.AppendLine("toggle " + g.name + ": " + (toggle.isOn ? "on" : "off"));
            }
            else if (g.GetComponent<Text>() is Text text && text.enabled && text.text != "")
            {
                screen.AppendLine("text " + g.name + ": " + text.text);
            }
            else if (g.GetComponent<WaveRepresentation>() is WaveRepresentation bars)
            {
                screen.AppendLine("bars " + g.name + ": " + ColourReadout.Shares(bars));
            }
            else if (g.GetComponent<TurretRepresentation>() is TurretRepresentation guns)
            {
                screen.AppendLine("turrets " + g.name + ": " + string.Join(", ", guns.images.Select(i => ColourReadout.Name(i.color))));
            }
            else if (g.GetComponent<RectTransform>() != null && g.transform.childCount > 0)
            {
                screen.AppendLine("panel " + g.name);
            }
            else if ((g.GetComponent<Collider>() != null || g.GetComponent<Collider2D>() != null) && TakesMouse(g))
            {
                screen.AppendLine("world " + g.name);
            }
        }
        for (; shownExceptions < Host.Exceptions.Count; shownExceptions++)
        {
            screen.AppendLine("script error: " + Host.Exceptions[shownExceptions].Message);
        }
        return screen.ToString();
    }

    /// <summary>
    /// True when a script on the object answers a press.
    /// </summary>
    static bool TakesMouse(GameObject g)
    {
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        return g.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod("OnMouseDown", any) != null || b.GetType().GetMethod("OnMouseUp", any) != null);
    }
}
