/*
 * Fills the save handler's archive with nine waves, opens the finished panel and checks the bar
 * heights and turret colours the graph draws, then checks that the archive has been emptied.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// G11: the finished panel's graph of the nine archived waves.
/// </summary>
public class GraphTests : SceneTest
{
    [Fact]
    public void GraphDrawsEachArchivedWaveThenEmptiesTheArchive()
    {
        Host.Start("Game");
        Host.Step();
        GameObject panel = View.instance.finishedPanel;
        for (int i = 0; i < 9; i++)
        {
            WaveInfo wave = new WaveInfo();
            // Each wave's four gun types are rotated by the wave index, so the same turret slot
            // holds a different type from one wave to the next.
            GunInfo[] guns = Enumerable.Range(0, 4).Select(g => new GunInfo { type = (VirusType)((g + i) % 4) }).ToArray();
            wave.InitWave(i, 20 - i, 0, 0, guns);
            PlayerSaveHandler.instance.allWaves.Add(wave);
        }

        panel.SetActive(true);
        Host.Step();
        DrawGraph graph = panel.GetComponentInChildren<DrawGraph>();

        // Wave 3 was given counts 3 and 17, which total 20, so its bars are expected at 3/20 and
        // 17/20 of TOTALSIZE, to three decimal places.
        Assert.Equal(WaveRepresentation.TOTALSIZE * 3 / 20, graph.waves[3].yellow.sizeDelta.y, 3);
        Assert.Equal(WaveRepresentation.TOTALSIZE * 17 / 20, graph.waves[3].blue.sizeDelta.y, 3);
        Assert.Equal(0, graph.waves[3].green.sizeDelta.y);
        // Turret 1 of wave 2 was Purple.
        Assert.Equal(graph.vtPurple, graph.turrets[1].images[0].color);
        Assert.Equal(graph.vtBlue, graph.turrets[1].images[3].color);
        Assert.Empty(PlayerSaveHandler.instance.allWaves);
        AssertNoScriptErrors();
    }
}
