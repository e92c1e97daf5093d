/*
 * Runs the UnityBase helpers in scenes built from Make.Common, which also returns the UIUtilities
 * used to change settings. Results are checked through GameManager, PlayerPrefs, files in the
 * temporary data folder, the JSON tables written for cloud records, and the host's records of
 * exceptions, opened links and quit requests. Host.Reset followed by a new scene acts as a new run
 * of the game. Whatever survives it was stored rather than held in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityBase;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The UnityBase library's jobs (L1, L2, L4 to L8), through the scene's data manager.
/// </summary>
public class UnityBaseTests : SceneTest
{
    /// <summary>
    /// Set by CommonScene each time a scene is built, so it refers only to the latest scene.
    /// </summary>
    UIUtilities ui;

    void CommonScene(Action more = null)
    {
        Scene(() =>
        {
            ui = Make.Common();
            // more adds a test's own objects to the same scene.
            more?.Invoke();
        });
    }

    JsonElement[] Table(string name)
    {
        string file = Path.Combine(dataPath, "tables", name + ".json");
        // A table's file exists only once a row has been written, so a missing file reads as no
        // rows.
        return File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateArray().ToArray() : new JsonElement[0];
    }

    [Fact]
    public void SoundAndMusicSettingsSurviveInPlayerPrefs()
    {
        CommonScene();
        GameManager gm = GameManager.instance;
        // The defaults are both switches on and both volumes at 1.
        Assert.True(gm.GetIsSoundOn() && gm.GetIsMusicOn());
        Assert.Equal(1f, gm.GetSoundVolume());
        Assert.Equal(1f, gm.GetMusicVolume());

        // SwitchOnSound toggles, so here it turns sound off; the Set calls set a fixed state.
        ui.SwitchOnSound();
        ui.SetMusicOff();
        ui.SetSoundVolume(0.25f);
        ui.SetMusicVolume(0.75f);
        Host.Reset();
        CommonScene();
        gm = GameManager.instance;

        // After a new run, the switched-off settings and both volumes come back from PlayerPrefs.
        Assert.False(gm.GetIsSoundOn() || gm.GetIsMusicOn());
        Assert.Equal(0.25f, gm.GetSoundVolume());
        Assert.Equal(0.75f, gm.GetMusicVolume());
        ui.SwitchOnMusic();
        ui.SetSoundOn();
        Assert.True(gm.GetIsSoundOn() && gm.GetIsMusicOn());
        ui.SetSoundOff();
        // Starting from off, SwitchOnSound turns sound back on.
        ui.SwitchOnSound();
        Assert.True(gm.GetIsSoundOn());
        AssertNoScriptErrors();
    }

    [Fact]
    public void VolumeOutsideZeroToOneThrowsAndStoresNothing()
    {
        CommonScene();

        // 1.5 and -0.1 fall outside 0 to 1 and throw before anything is stored or flagged.
        Assert.Throws<ArgumentOutOfRangeException>(() => ui.SetSoundVolume(1.5f));
        Assert.Throws<ArgumentOutOfRangeException>(() => ui.SetMusicVolume(-0.1f));

        Assert.False(PlayerPrefs.HasKey("SoundVolume") || PlayerPrefs.HasKey("MusicVolume"));
        Assert.False(GameManager.instance.CheckSoundSettingChange() || GameManager.instance.CheckMusicSettingChange());
    }

    [Fact]
    public void SettingChangeIsSeenByEveryReaderUntilTheFrameEnds()
    {
        CommonScene();
        GameManager gm = GameManager.instance;

        ui.SetSoundOff();
        ui.SetMusicVolume(0.5f);
        // Each check is called twice to show that reading the flag does not clear it. The flag
        // holds for every reader in the frame and is gone after one step.
        Assert.True(gm.CheckSoundSettingChange() && gm.CheckSoundSettingChange());
        Assert.True(gm.CheckMusicSettingChange() && gm.CheckMusicSettingChange());
        Host.Step();

        Assert.False(gm.CheckSoundSettingChange() || gm.CheckMusicSettingChange());
        AssertNoScriptErrors();
    }

    [Fact]
    public void EverySoundEffectSourcePausesAndResumesWithTheSetting()
    {
        List<AudioSource> sources = new List<AudioSource>();
        CommonScene(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                AudioSource source = Make.Obj("Effect" + i).AddComponent<AudioSource>();
                source.clip = Make.Clip("hum", 60);
                source.Play();
                source.gameObject.AddComponent<ControlAudioSource>().audioType = AudioType.SoundEffect;
                sources.Add(source);
            }
        });

        // The first toggle turns sound off and every effect source pauses; the second toggle
        // resumes them all.
        ui.SwitchOnSound();
        Host.Step(2);
        Assert.All(sources, s => Assert.False(s.isPlaying));

        ui.SwitchOnSound();
        Host.Step(2);
        Assert.All(sources, s => Assert.True(s.isPlaying));
        AssertNoScriptErrors();
    }

    [Fact]
    public void PlayerStateIsKept()
    {
        CommonScene();
        GameManager gm = GameManager.instance;

        gm.SetLoggedIn(true);
        gm.SetPlayerID("ann@example.com");
        gm.SetFeedbackSubmitted(true);
        gm.SetSessionStart();
        gm.SetLevelStartTime("level");

        Assert.True(gm.GetIsLoggedIn() && gm.GetFeedbackSubmitted());
        Assert.Equal("ann@example.com", gm.GetPlayerID());
        // The save path is the persistent data path, a slash, the player ID and ".dat".
        Assert.Equal(Application.persistentDataPath + "/ann@example.com.dat", gm.GetSavePath());
        // ParseExact throws unless the session start is written in GameManager's dateTimeFormat.
        DateTime.ParseExact(gm.GetSessionStart(), GameManager.dateTimeFormat, null);
        Assert.Equal("level", gm.GetLevelStart());

        // A new run keeps the stored state; the save path comes back from the stored player ID.
        Host.Reset();
        CommonScene();
        gm = GameManager.instance;
        Assert.True(gm.GetIsLoggedIn() && gm.GetFeedbackSubmitted());
        // Right after a new run the save path is empty until SetSavePath rebuilds it from the
        // player ID.
        Assert.Equal("", gm.GetSavePath());
        gm.GetPlayerID();
        gm.SetSavePath();
        Assert.Equal(Application.persistentDataPath + "/ann@example.com.dat", gm.GetSavePath());
        gm.SetLoggedIn(false);
        Assert.False(gm.GetIsLoggedIn());
    }

    [Fact]
    public void SceneNavigationGoesBackAndBackAgainThroughTheLoadingScreen()
    {
        Host.Start("Menu");
        GameManager gm = GameManager.instance;
        // Active names the scene the engine has active, so it can be compared with GameManager's
        // own record.
        string Active() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        UnityEngine.Object.FindObjectOfType<UIUtilities>().LoadScene("Review");
        Host.Step();
        Assert.Equal(("Review", "Menu", "Review"), (Active(), gm.GetPreviousScene(), gm.GetCurrentScene()));

        UnityEngine.Object.FindObjectOfType<UIUtilities>().LoadLastScene();
        Host.Step();
        // Going back swaps the previous and current scenes.
        Assert.Equal(("Menu", "Review", "Menu"), (Active(), gm.GetPreviousScene(), gm.GetCurrentScene()));

        gm.LoadLastSceneWithLoading();
        Host.Step();
        // The loading screen shows first. After about a second the last scene, Review, is active,
        // and Loading is left out of the record.
        Assert.Equal("Loading", Active());
        Host.Run(1.1f);
        Assert.Equal(("Review", "Menu", "Review"), (Active(), gm.GetPreviousScene(), gm.GetCurrentScene()));
        AssertNoScriptErrors();
    }

    [Fact]
    public void DataResetRemovesTheSaveFileAndThePreferences()
    {
        CommonScene();
        GameManager gm = GameManager.instance;
        gm.SetPlayerID("ann@example.com");
        PlayerSaveHandler.instance.Save();
        Assert.True(File.Exists(gm.GetSavePath()));

        // Deleting removes the file; deleting again with no file writes a line to Player.log
        // instead.
        ui.DeleteUserData();
        Assert.False(File.Exists(gm.GetSavePath()));
        ui.DeleteUserData();
        Assert.Contains("User does not have save data", File.ReadAllText(Path.Combine(dataPath, "Player.log")));

        ui.DeletePreferences();
        // Preferences are removed as well, including the stored player ID.
        Assert.False(PlayerPrefs.HasKey("PlayerID"));
        AssertNoScriptErrors();
    }

    [Fact]
    public void UIHelpersPauseToggleScaleOpenAndExit()
    {
        GameObject popup = null;
        RectTransform button = null;
        CommonScene(() =>
        {
            popup = Make.Panel("Popup", null, false);
            button = Make.Button("Press", null, () => { }).GetComponent<RectTransform>();
        });

        // Pause toggles the time scale between 0 and 1.
        ui.SwitchOnPause();
        Assert.Equal(0, Time.timeScale);
        ui.SwitchOnPause();
        Assert.Equal(1, Time.timeScale);

        ui.SwitchOnActiveGameObject(popup);
        Assert.True(popup.activeSelf);
        ui.SwitchOnActiveGameObject(popup);
        Assert.False(popup.activeSelf);

        ui.ScaleButton(button.gameObject);
        Host.Step();
        // One frame after the press the button is scaled to 0.97 in x and y with z at 0, and after
        // 0.25 s it is back to full size.
        Assert.Equal(new Vector3(0.97f, 0.97f, 0), button.localScale);
        Host.Run(0.25f);
        Assert.Equal(Vector3.one, button.localScale);

        ui.OpenLink("https://example.com/help");
        ui.ExitApp();
        // The host records the opened link and the quit request.
        Assert.Equal(new[] { "https://example.com/help" }, Host.OpenedUrls);
        Assert.True(Host.QuitRequested);
        AssertNoScriptErrors();
    }

    [Fact]
    public void CloudRecordsLandInTheirTables()
    {
        CommonScene();
        GameManager gm = GameManager.instance;
        // Online, the unauthenticated login succeeds.
        Assert.True(AmazonUtilities.UnauthenticatedLogin());
        // The start time is five seconds back, written with DateTime's default format.
        string start = DateTime.Now.AddSeconds(-5).ToString();

        AmazonController.CreateSessionData("ann", "game", start, 2);
        AmazonController.CreateQuizData("ann", "game", "now", "stage", 1, true, "a", "a");
        // While not logged in, the session and quiz records write no rows.
        Assert.Empty(Table("PlayerGameData"));
        Assert.Empty(Table("PlayerQuizData"));

        gm.SetLoggedIn(true);
        gm.SetSessionStart();
        AmazonController.CreateSessionData("ann", "game", start, 2);
        AmazonController.CreateQuizData("ann", "game", "now", "stage", 1, true, "a", "a");
        AmazonController.CreateFeedbackData("ann", "game", "1", "2", "3", "4", "5");

        JsonElement session = Assert.Single(Table("PlayerGameData"));
        Assert.Equal("ann", session.GetProperty("PlayerID").GetString());
        // Duration is the time from start to now, about 5 s; the 4 to 7 range allows for rounding
        // to seconds and for run time.
        Assert.InRange(session.GetProperty("Duration").GetSingle(), 4f, 7f);
        // The quiz's bool is stored as the string "True".
        Assert.Equal("True", Assert.Single(Table("PlayerQuizData")).GetProperty("isCorrect").GetString());
        Assert.Equal("5", Assert.Single(Table("PlayerFeedbackData")).GetProperty("Q5Response").GetString());

        // A later session, answer and feedback of the same player are rows of their own.
        System.Threading.Thread.Sleep(1100);
        // The wait of over a second puts these calls in a later second than the first ones.
        AmazonController.CreateSessionData("ann", "game", start, 3);
        AmazonController.CreateQuizData("ann", "game", "later", "stage", 2, false, "a", "b");
        AmazonController.CreateFeedbackData("ann", "game", "1", "2", "3", "4", "6");
        Assert.Equal(2, Table("PlayerGameData").Length);
        Assert.Equal(2, Table("PlayerQuizData").Length);
        Assert.Equal(2, Table("PlayerFeedbackData").Length);
        AssertNoScriptErrors();
    }

    [Fact]
    public void NothingIsSavedOffline()
    {
        CommonScene();
        GameManager.instance.SetLoggedIn(true);
        Host.Reachability = NetworkReachability.NotReachable;

        // With no network the login fails, and no record reaches a table even though the player is
        // logged in.
        Assert.False(AmazonUtilities.UnauthenticatedLogin());
        AmazonController.CreateFeedbackData("ann", "game", "1", "2", "3", "4", "5");
        AmazonController.CreateSessionData("ann", "game", DateTime.Now.ToString(), 1);

        Assert.Empty(Table("PlayerFeedbackData"));
        Assert.Empty(Table("PlayerGameData"));
    }

    [Fact]
    public void MathsOfTimesAndLists()
    {
        DateTime start = DateTime.Now;
        // Times go through ToString, which drops fractions of a second, so the difference is
        // exactly 5 s, and it turns negative when the order is reversed.
        Assert.Equal(5f, MathExtensions.ReturnTimeSpanDuration(start.ToString(), start.AddSeconds(5).ToString()));
        Assert.Equal(-5f, MathExtensions.ReturnTimeSpanDuration(start.AddSeconds(5).ToString(), start.ToString()));
        Assert.Equal(2f, MathExtensions.ReturnAvg(new List<float> { 1, 3 }));
        // Variance divides by the count. For 1 and 3, the mean is 2 and the squared deviations of
        // 1 and 1 give 1. For 2, 4 and 6 they are 4, 0 and 4, giving 8/3.
        Assert.Equal(1f, MathExtensions.ReturnVariance(new List<float> { 1, 3 }));
        Assert.Equal(8f / 3f, MathExtensions.ReturnVariance(new List<float> { 2, 4, 6 }), 5);
        // An empty list gives NaN for both the average and the variance.
        Assert.True(float.IsNaN(MathExtensions.ReturnAvg(new List<float>())));
        Assert.True(float.IsNaN(MathExtensions.ReturnVariance(new List<float>())));
    }

    [Theory]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, true)]
    [InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, true)]
    [InlineData(NetworkReachability.NotReachable, false)]
    public void ConnectionCheckShowsItsPanelOnlyOffline(NetworkReachability reachability, bool connected)
    {
        GameObject panel = null;
        // Reachability is set before the scene is built, so the connection check sees it from the
        // start.
        Host.Reachability = reachability;
        CommonScene(() =>
        {
            panel = Make.Panel("NoConnection", null, false);
            Make.Obj("Connection").AddComponent<CheckInternetConnection>().displayPanel = panel;
        });

        Assert.Equal(connected, NetworkUtilities.CheckConnection());
        // The no-connection panel is shown only offline; either kind of reachable network counts
        // as connected.
        Assert.Equal(!connected, panel.activeSelf);
        AssertNoScriptErrors();
    }
}
