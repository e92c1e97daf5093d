/*
 * Saves, resets and reloads the save handler's progress for a player set by ID, in a scene of the
 * test's own. It checks that the reset clears the run's values and archive but keeps completed
 * games and the file.
 */
using System.IO;
using UnityBase;
using UnityEngine;
using Xunit;

/// <summary>
/// G13: the player's progress is saved, loaded and reset.
/// </summary>
public class ProgressTests : SceneTest
{
    [Fact]
    public void ProgressIsSavedLoadedAndResetKeepingGamesCompleted()
    {
        ResetGame reset = null;
        Scene(() =>
        {
            Make.Common();
            reset = Make.Obj("Reset").AddComponent<ResetGame>();
        });
        GameManager.instance.SetPlayerID("ann@example.com");
        PlayerSaveHandler save = PlayerSaveHandler.instance;

        // Without a save file, Load leaves the values as they are.
        save.wave = 1;
        save.Load();
        Assert.Equal(1, save.wave);

        save.gamesComplete = 2;
        save.wave = 4;
        save.points = 7;
        save.curWave.numBlue = 5;
        // ResetWaveData moves the current wave into the archive, as the single archived wave with
        // numBlue 5 after Load shows.
        save.ResetWaveData();
        save.Save();
        Assert.True(File.Exists(GameManager.instance.GetSavePath()));

        // The reset clears the run's values in memory but leaves the save file in place.
        reset.ResetData();
        Assert.Equal(0, save.wave + save.points + save.pointsSpawned + save.allWaves.Count);
        Assert.Equal(2, save.gamesComplete);

        // Because the file survived the reset, Load brings back every saved value.
        save.Load();
        Assert.Equal(new[] { 2, 4, 7 }, new[] { save.gamesComplete, save.wave, save.points });
        Assert.Equal(5, Assert.Single(save.allWaves).numBlue);
        AssertNoScriptErrors();
    }
}
