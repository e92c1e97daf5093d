/*
 * Plays the Game scene end to end through the player commands that Do sends (click, drag, tap,
 * wait). Results are read from Example.Screen, from the level and save singletons, and from the
 * saved VR_GameData table. Each test starts with StartGame, and some log in so that a finished
 * wave is written to the table. Most tests step frames with RunUntil while a callback collects
 * state that lasts only a moment, such as which viruses attacked or which lives texts appeared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The Game scene's jobs as a player types them: a wave (G4), losing (G5), shields (G6),
/// choosing turret colours (G7), points and upgrades (G8) and the screen (G15).
/// </summary>
public class GameTests : GameTest
{
    [Fact]
    public void AWaveGoesFromTheAttackButtonToTheNextSelectionScreen()
    {
        StartGame();
        LogIn();
        List<VirusController> pool = Level.virusPool.ToList();
        // These are sets because the callback sees the same virus on many frames.
        HashSet<VirusController> launched = new HashSet<VirusController>(), killed = new HashSet<VirusController>();

        Do("click Attack");
        RunUntil(() => Level.currentView == CameraView.Split, 60f, () =>
        {
            launched.UnionWith(pool.Where(v => v.attacking));
            killed.UnionWith(pool.Where(v => !v.gameObject.activeSelf));
        });

        // All 20 viruses attack, and each one either died or survived, never both.
        Assert.Equal(20, launched.Count);
        Assert.NotEmpty(killed);
        Assert.Equal(20, killed.Count + Level.survivors.Count);
        Assert.Empty(killed.Intersect(Level.survivors));
        string game = Example.Screen();
        Assert.Contains("text Wave: wave: 1", game);
        // The game canvas shows 5 lives minus one per survivor.
        Assert.Contains("text Lives: lives: " + (5 - Level.survivors.Count), game);

        RunUntil(SelectionShown);
        // By the next selection screen the same pool objects are back and all active, and the
        // survivors list is empty.
        Assert.Equal(pool, Level.virusPool);
        Assert.All(pool, v => Assert.True(v.gameObject.activeInHierarchy));
        Assert.Empty(Level.survivors);
        Assert.Equal(19.5f, View.instance.transform.position.x, 1);
        string selection = Example.Screen();
        Assert.Contains("text Wave: wave: 1", selection);
        Assert.Contains("text Lives: lives: 5", selection);

        // After logging in, the wave wrote one table row with the player's ID, wave 1 and four
        // colour counts that add up to 20. It also archived one completed WaveInfo whose guns
        // follow the turret order blue, purple, green, yellow.
        JsonNode saved = Assert.Single(GameDataTable());
        Assert.Equal("player@example.org", (string)saved["PlayerID"]);
        Assert.Equal(1, (int)saved["Wave"]);
        Assert.Equal(20, (int)saved["NumberB"] + (int)saved["NumberG"] + (int)saved["NumberP"] + (int)saved["NumberY"]);
        WaveInfo archived = Assert.Single(Save.allWaves);
        Assert.True(archived.waveComplete);
        Assert.Equal(20 - killed.Count, archived.survivorCount);
        Assert.Equal(new[] { VirusType.Blue, VirusType.Purple, VirusType.Green, VirusType.Yellow }, archived.guns.Select(g => g.type));
        AssertNoScriptErrors();
    }

    [Fact]
    public void ASurvivorWithNoLivesLeftShowsTheLossPanelAndSavesTheWaveAsLost()
    {
        StartGame();
        LogIn();
        // With Blue on turrets 2 to 4, viruses of the other colours go unharmed and enough of them
        // get through to use up every life.
        for (int turret = 2; turret <= 4; turret++)
        {
            Do("drag Blue Turret" + turret);
            Do("wait 0.5");
        }

        Do("click Attack");
        RunUntil(() => Level.lossPanel.activeSelf);

        // Six survivors against five lives leaves 0 lives and opens the loss panel.
        Assert.Equal(6, Level.survivors.Count);
        Assert.Equal(0, Level.lives);
        Assert.Contains("text LossText: the viruses got through: no lives left", Example.Screen());
        WaveInfo lost = Assert.Single(Save.allWaves);
        Assert.False(lost.waveComplete);
        Assert.Equal(0, lost.livesLeft);
        Assert.Equal(1, (int)Assert.Single(GameDataTable())["Wave"]);
        // The survivors that still come in and the end of the wave save nothing more.
        RunUntil(SelectionShown);
        Assert.Single(Save.allWaves);
        Assert.Single(GameDataTable());

        Do("click Menu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Going back to the menu after a loss resets the saved wave to 0.
        Assert.Equal(0, Save.wave);
        AssertNoScriptErrors();
    }

    [Fact]
    public void AfterTwoRoundsTheVirusesComeWithShieldsAndMoreHealth()
    {
        StartGame();
        // After the first round with no survivors there are no shields and health stays at base.
        // After the second round every virus has a shield and base health plus increaseAmount.
        WaveWithSurvivors(0);
        Do("wait 2");
        Assert.All(Level.virusPool, v => Assert.False(v.isShielded));
        Assert.All(Level.virusPool, v => Assert.Equal(v.baseHealth, v.health));

        WaveWithSurvivors(0);
        Do("wait 2");
        Assert.All(Level.virusPool, v => Assert.True(v.isShielded && v.shield.gameObject.activeInHierarchy));
        Assert.All(Level.virusPool, v => Assert.Equal(v.baseHealth + Level.increaseAmount, v.health));
        // Do returns the screen text, which reports how many viruses are shielded.
        Assert.Contains("(20 shielded)", Do("wait 3"));
        AssertNoScriptErrors();
    }

    [Fact]
    public void ADropOnATurretColoursItAndADropElsewhereGoesBack()
    {
        StartGame();
        GameObject green = Example.Find("Green"), blue = Example.Find("Blue");
        Vector3 greenHome = green.transform.position, blueHome = blue.transform.position;

        // Dropping Green on Turret1 sets its target type and body colour, and the dragged icon
        // goes back to its start. Dropping Blue on WanderPool changes no turret.
        Do("drag Green Turret1");
        string screen = Do("wait 0.5");
        Assert.Equal(VirusType.Green, Turret(1).myTarget);
        Assert.Equal(Level.vtGreen, Turret(1).transform.Find("Body").GetComponent<Renderer>().material.color);
        Assert.Contains("text Turrets: green, purple, green, yellow (top to bottom)", screen);
        Assert.Equal(greenHome, green.transform.position);

        Do("drag Blue WanderPool");
        Do("wait 0.5");
        Assert.Equal(blueHome, blue.transform.position);
        Assert.Equal(new[] { VirusType.Green, VirusType.Purple, VirusType.Green, VirusType.Yellow }, Level.turrets.Select(t => t.myTarget));
        AssertNoScriptErrors();
    }

    [Fact]
    public void AProteinIsTappedTheTipPausesOnceAndUpgradesAreBoughtOrRefused()
    {
        // With tipSeen false, the first protein brings up the tip and stops time.
        StartGame(tipSeen: false);
        Do("click Attack");
        RunUntil(() => Example.Find("ProteinTip") != null);
        Assert.Equal(0f, Time.timeScale);
        GameObject first = Example.Find("Protein(Clone)");
        Vector3 at = first.transform.position;
        // While time is stopped, a second of waiting does not move the protein.
        Do("wait 1");
        Assert.Equal(at, first.transform.position);

        // The first tap scores a point, closes the tip and restarts time. The loop then taps every
        // later protein and checks that time never stops again.
        string screen = Do("tap Protein(Clone)");
        Assert.Contains("text Proteins: proteins: 1", screen);
        Assert.DoesNotContain("ProteinTip", screen);
        Assert.Equal(1f, Time.timeScale);
        int taps = 1;
        RunUntil(SelectionShown, 60f, () =>
        {
            Assert.Equal(1f, Time.timeScale);
            if (Example.Find("Protein(Clone)") != null)
            {
                Do("tap Protein(Clone)");
                taps++;
            }
        });
        Assert.Equal(taps, Save.points);
        Assert.True(taps >= 3);

        // The first upgrade costs 3 points and gives two guns. The loop upgrades the other turrets
        // while 3 points remain.
        screen = Do("click UpgradeTurret1");
        Assert.Contains("text Turret1Guns: guns: 2", screen);
        Assert.Equal(taps - 3, Save.points);
        for (int turret = 2; turret <= 4 && Save.points >= 3; turret++)
        {
            Assert.Contains("text Turret" + turret + "Guns: guns: 2", Do("click UpgradeTurret" + turret));
        }
        int left = Save.points;
        Assert.InRange(left, 0, 5);
        // With at most 5 points left, Turret1's second upgrade, at 6 points, is refused: its guns
        // stay at 2 and the points are unchanged.
        screen = Do("click UpgradeTurret1");
        Assert.Contains("text Turret1Guns: guns: 2", screen);
        Assert.Contains("text Proteins: proteins: " + left, screen);
        Assert.Contains("text Costs: first upgrade: 3 points.", screen);
        AssertNoScriptErrors();
    }

    [Fact]
    public void TheCameraIsSizedToTheScreenAndShakesWhileTheTurretsFire()
    {
        StartGame();
        // The expected orthographic size is 1080 / 200 = 5.4.
        Assert.Equal(1080f / 200f, Camera.main.orthographicSize, 3);
        Transform camera = Camera.main.transform;
        Vector3 rest = camera.localPosition;

        Do("click Attack");
        // Waits up to 20 seconds for the first shake offset, which must stay within shakeAmount of
        // rest. 0.2 seconds after the Split view the camera must be back exactly at rest.
        RunUntil(() => !camera.localPosition.Equals(rest), 20f);
        Assert.InRange(Vector3.Distance(camera.localPosition, rest), 0f, camera.GetComponent<Shake>().shakeAmount);

        RunUntil(() => Level.currentView == CameraView.Split);
        Do("wait 0.2");
        Assert.Equal(rest, camera.localPosition);
        AssertNoScriptErrors();
    }

    [Fact]
    public void TheGameCanvasCountsLivesDownAndTheSelectionCanvasShowsTheNextWave()
    {
        StartGame();
        Assert.Contains("text Lives: lives: 5", Example.Screen());
        List<string> lives = new List<string>();
        string frozen = null;
        // With two survivors the game canvas reads 5, 4, 3, each text recorded once. The first
        // text seen in the Selection view is kept as frozen, while the selection canvas shows 5
        // lives again.
        WaveWithSurvivors(2, () =>
        {
            GameScreenUI game = Object.FindObjectOfType<GameScreenUI>();
            // Empty texts are skipped, so only the shown lives values are recorded.
            if (game != null && game.lives.text != "" && !lives.Contains(game.lives.text))
            {
                lives.Add(game.lives.text);
            }
            if (game != null && Level.currentView == CameraView.Selection)
            {
                frozen ??= game.lives.text;
            }
        });

        Assert.Equal(new[] { "lives: 5", "lives: 4", "lives: 3" }, lives);
        Assert.Equal(5, Level.lives);
        Assert.Equal("lives: 3", frozen);
        string selection = Example.Screen();
        Assert.Contains("text Wave: wave: 1", selection);
        Assert.Contains("text Lives: lives: 5", selection);
        AssertNoScriptErrors();
    }

    [Fact]
    public void PauseStopsTheWaveUntilResumed()
    {
        StartGame();
        Do("click Attack");
        Do("wait 3");
        string screen = Do("click Pause");
        Assert.Contains("button Resume", screen);
        Assert.Equal(0f, Time.timeScale);
        // Positions taken while paused must be the same after two more seconds, and must differ
        // one second after resuming.
        Vector3[] at = Level.virusPool.Select(v => v.transform.position).ToArray();
        Do("wait 2");
        Assert.Equal(at, Level.virusPool.Select(v => v.transform.position));

        screen = Do("click Resume");
        Assert.DoesNotContain("button Resume", screen);
        Do("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(at, Level.virusPool.Select(v => v.transform.position));
        AssertNoScriptErrors();
    }
}
