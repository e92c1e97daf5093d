using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's stand-in for what the player would see drawn in the game scene: it names the
/// colours that the scripts gave the turrets' bodies and the viruses in the camera's view, and
/// the boss while it is there, as texts on the screen, refreshed when the screen is printed.
/// </summary>
public class ColourReadout : MonoBehaviour
{
    public Renderer[] turretBodies;
    public Text turrets;
    public Text viruses;
    public FinalBossController boss;
    public Text bossText;

    public void Refresh()
    {
        bossText.text = boss.explode ? "the boss has exploded" : boss.gameObject.activeInHierarchy ? "the boss is here" : "";
        turrets.text = string.Join(", ", turretBodies.Select(r => r.gameObject.activeInHierarchy ? Name(r.material.color) : "gone")) + " (top to bottom)";
        Dictionary<string, int> seen = new Dictionary<string, int>();
        int shielded = 0;
        foreach (GameObject virus in GameObject.FindGameObjectsWithTag("Virus"))
        {
            Vector3 at = Camera.main.WorldToViewportPoint(virus.transform.position);
            Renderer look = virus.GetComponentsInChildren<Renderer>().FirstOrDefault(r => r.tag != "Shield");
            if (look != null && at.x >= 0f && at.x <= 1f && at.y >= 0f && at.y <= 1f)
            {
                string colour = Name(look.material.color);
                seen[colour] = seen.TryGetValue(colour, out int n) ? n + 1 : 1;
                shielded += virus.GetComponentsInChildren<Shield>().Length;
            }
        }
        viruses.text = string.Join(", ", seen.OrderBy(p => p.Key).Select(p => p.Value + " " + p.Key)) + (shielded > 0 ? " (" + shielded + " shielded)" : "");
    }

    /// <summary>The share of its wave that each colour had, from the heights of the graph's bars.</summary>
    public static string Shares(WaveRepresentation bars)
    {
        string Share(RectTransform bar) => System.MathF.Round(bar.sizeDelta.y / WaveRepresentation.TOTALSIZE * 100f) + "% ";
        return Share(bars.blue) + "blue, " + Share(bars.green) + "green, " + Share(bars.yellow) + "yellow, " + Share(bars.purple) + "purple";
    }

    /// <summary>The name of the virus colour nearest to this one.</summary>
    public static string Name(Color c)
    {
        int best = 0;
        for (int i = 1; i < GameScene.Colours.Length; i++)
        {
            if (Distance(c, GameScene.Colours[i]) < Distance(c, GameScene.Colours[best]))
            {
                best = i;
            }
        }
        return ((VirusType)best).ToString().ToLowerInvariant();
    }

    static float Distance(Color a, Color b)
    {
        return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b);
    }
}
