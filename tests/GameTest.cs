using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base of the Game scene's tests: starts the example's scene and steps it until things happen.
/// </summary>
public abstract class GameTest : SceneTest
{
    protected static LevelManager Level => LevelManager.instance;

    protected static PlayerSaveHandler Save => PlayerSaveHandler.instance;

    protected static TurretController Turret(int number) => Level.turrets[number - 1];

    /// <summary>
    /// Starts the Game scene (the protein tip taken as seen unless asked otherwise) and waits
    /// until the first 20 viruses are in and the collector has brought the four colours.
    /// </summary>
    protected static void StartGame(bool tipSeen = true)
    {
        if (tipSeen)
        {
            PlayerPrefs.SetInt("ShownTip", 1);
        }
        Host.Start("Game");
        Host.Run(2.5f);
    }

    /// <summary>Logs a player in, as the Login scene would have.</summary>
    protected static void LogIn()
    {
        UnityBase.GameManager.instance.SetLoggedIn(true);
        UnityBase.GameManager.instance.SetPlayerID("player@example.org");
    }

    /// <summary>Steps frames until the condition holds, calling each after every frame.</summary>
    protected static void RunUntil(Func<bool> done, float seconds = 60f, Action each = null)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < seconds * 60, "timed out");
            Host.Step();
            each?.Invoke();
        }
    }

    /// <summary>True once the selection screen takes the attack button and shows the four viruses.</summary>
    protected static bool SelectionShown()
    {
        GameObject attack = Example.Find("Attack");
        return attack != null && attack.GetComponent<Button>().IsInteractable() && Example.Find("Blue") != null;
    }

    /// <summary>
    /// Plays a wave (from the attack button unless it is already on) to the next selection screen
    /// with the turrets silent, killing each launched virus but the first ones (as a bullet would),
    /// so that just that many survive; calls each after every frame.
    /// </summary>
    protected static List<VirusController> WaveWithSurvivors(int survivors, Action each = null)
    {
        foreach (TurretController turret in Level.turrets)
        {
            turret.attackRate = 1000f;
        }
        List<VirusController> launched = new List<VirusController>();
        if (!Level.isAttacking)
        {
            Do("click Attack");
        }
        RunUntil(SelectionShown, 60f, () =>
        {
            foreach (VirusController virus in Level.virusPool.Where(v => v.attacking && !launched.Contains(v)).ToArray())
            {
                launched.Add(virus);
                if (launched.Count > survivors)
                {
                    virus.TakeDamage(1000);
                }
            }
            each?.Invoke();
        });
        return launched.Take(survivors).ToList();
    }

    /// <summary>The items of the VR_GameData table file.</summary>
    protected JsonArray GameDataTable()
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "tables", "VR_GameData.json"))).AsArray();
    }
}
