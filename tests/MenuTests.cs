/*
 * Walks the Menu, Review and Loading scenes as a guest or a logged-in player. It checks the sound
 * and music toggles against their labels, stored settings and audio sources, and the login button.
 * It also checks the previous and current scene record, screen orientation, the menu viruses'
 * colours and fades, and the loading screen's dots and tip.
 */
using UnityBase;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Menu and Loading scenes: sound and music (G14), the login button (G2), scene navigation
/// (L3), orientation (G15) and the loading screen (G16).
/// </summary>
public class MenuTests : AccountTest
{
    [Fact]
    public void SoundAndMusicTogglesSwitchTheSettingsTheLabelsAndTheAudio()
    {
        StartLogin();
        Do("click PlayAsGuest");
        AudioSource music = Named("MenuMusic").GetComponent<AudioSource>();
        AudioSource effects = Named("MenuSounds").GetComponent<AudioSource>();
        // Music plays when the Menu opens with the default settings.
        bool musicAtStart = music.isPlaying;

        string soundOff = Do("click Sound");
        // Read just after the click that turned sound off; that click plays no effect.
        bool clickWithSoundOff = effects.isPlaying;
        string musicOff = Do("click Music");
        bool musicAfterOff = music.isPlaying;
        Do("click Sound");
        // Read after the click that turned sound back on, and that click does play its effect.
        bool clickWithSoundOn = effects.isPlaying;
        Do("click Feedback");
        string menuAgain = Do("click SkipFeedback");
        // Looked up again because the Menu was loaded anew on coming back from Review.
        bool musicAgain = Named("MenuMusic").GetComponent<AudioSource>().isPlaying;

        Assert.True(musicAtStart);
        Assert.Contains("toggle Sound: off\ntext SoundState: Off\n", soundOff);
        Assert.False(clickWithSoundOff);
        Assert.Contains("toggle Music: off\ntext MusicState: Off\n", musicOff);
        Assert.False(musicAfterOff);
        Assert.True(clickWithSoundOn);
        // Coming back shows the stored settings, and showing them changes none.
        Assert.Contains("toggle Sound: on\ntext SoundState: On\ntoggle Music: off\ntext MusicState: Off\n", menuAgain);
        Assert.False(musicAgain);
        Assert.True(GameManager.instance.GetIsSoundOn());
        Assert.False(GameManager.instance.GetIsMusicOn());
        AssertNoScriptErrors();
    }

    [Fact]
    public void LoginButtonShowsOnlyToAGuestAndLeadsToLogin()
    {
        NewPlayer();
        // A logged-in player's menu has no GoToLogin button.
        bool shownLoggedIn = Example.Find("GoToLogin") != null;
        // The player quits while logged in, starts again and plays as a guest.
        Restart();
        StartLogin();

        string menu = Do("click PlayAsGuest");
        string login = Do("click GoToLogin");

        Assert.False(shownLoggedIn);
        Assert.Contains("button GoToLogin", menu);
        Assert.False(GameManager.instance.GetIsLoggedIn());
        Assert.Contains("== Login (portrait) ==", login);
        AssertNoScriptErrors();
    }

    [Fact]
    public void FeedbackOpensReviewAndPlayResetsThenShowsLoadingThenTheGame()
    {
        StartLogin();
        Do("click PlayAsGuest");
        Do("click Feedback");
        (string, string) atReview = (GameManager.instance.GetPreviousScene(), GameManager.instance.GetCurrentScene());
        Do("click SkipFeedback");
        // A wave set before Play must be back to 0 once the Game scene is reached.
        PlayerSaveHandler.instance.wave = 3;

        string loading = Do("click Play");
        // Waiting a second lets the Loading scene hand over to Game.
        string game = Do("wait 1");

        Assert.Equal(("Menu", "Review"), atReview);
        Assert.Contains("== Loading (landscape) ==\ntext NowLoading: Now Loading.\ntext Tip: Tip: ", loading);
        Assert.Contains("== Game (landscape) ==", game);
        // The previous scene is Menu, not Loading, so the loading screen is not recorded in the
        // scene history.
        Assert.Equal(("Menu", "Game"), (GameManager.instance.GetPreviousScene(), GameManager.instance.GetCurrentScene()));
        Assert.Equal(0, PlayerSaveHandler.instance.wave);
        AssertNoScriptErrors();
    }

    [Fact]
    public void LoginAndReviewArePortraitTheMenuLandscape()
    {
        StartLogin();
        // Login is portrait and the menu landscape left; Review is portrait again, read after the
        // Feedback click.
        ScreenOrientation login = Screen.orientation;
        Do("click PlayAsGuest");
        ScreenOrientation menu = Screen.orientation;
        Do("click Feedback");

        Assert.Equal(ScreenOrientation.Portrait, login);
        Assert.Equal(ScreenOrientation.LandscapeLeft, menu);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        AssertNoScriptErrors();
    }

    [Fact]
    public void MenuVirusesTakeTheirTypesColoursAndFadeOutAndIn()
    {
        Host.Start("Menu");
        GameObject animations = Named("MenuAnimations");
        Renderer yellow = Named("YellowMenuVirus").GetComponent<Renderer>();

        // The yellow virus's renderer takes the yellow colour its MenuVirus holds.
        Assert.Equal(Named("YellowMenuVirus").GetComponent<MenuVirus>().yellow, yellow.material.color);
        // What the menu's animation clip sends at its marks.
        animations.SendMessage("FadeOutViruses");
        // Fading out turns the virus's renderer off, and fading in turns it back on.
        Assert.False(yellow.enabled);
        animations.SendMessage("FadeInViruses");
        Assert.True(yellow.enabled);
        AssertNoScriptErrors();
    }

    [Fact]
    public void LoadingCyclesItsDotsUnderOneOfItsTips()
    {
        Host.Start("Loading");
        string[] tips = Named("Tip").GetComponent<TipController>().tips;

        // Three waits of 0.2 s each, with the screen read after each one.
        string[] dots = { Do("wait 0.2"), Do("wait 0.2"), Do("wait 0.2") };

        // The tip shown is one of the TipController's list.
        Assert.Contains(Named("Tip").GetComponent<Text>().text, tips);
        // Loading starts with one dot, as the Menu test's loading screen shows. Each wait adds one
        // dot up to three, and the next wait goes back to one.
        Assert.Contains("text NowLoading: Now Loading..\n", dots[0]);
        Assert.Contains("text NowLoading: Now Loading...\n", dots[1]);
        Assert.Contains("text NowLoading: Now Loading.\n", dots[2]);
        AssertNoScriptErrors();
    }
}
