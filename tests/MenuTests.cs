/*
 * Checks the main and stage menus: which music plays, the fade before a scene change, the follow
 * links, the config and sound toggles with their saved setting, the reset-progress popup, Escape
 * handling, the animated sun, moving between the stage menu and a stage scene, and the rule that a
 * tap needs a press, a held frame and a release over one button.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuMusicLoopsAndLevelMusicStops()
    {
        // Level music started before the load is stopped by the main menu, which plays its own
        // looping music.
        gameSounds.LevelMusic.play(true);
        Load("mainmenu");
        Assert.True(gameSounds.MainMenuMusic.audioComp.isPlaying);
        Assert.True(gameSounds.MainMenuMusic.audioComp.loop);
        Assert.False(gameSounds.LevelMusic.audioComp.isPlaying);
    }

    [Fact]
    public void PlayButtonOpensStageMenuAfterFade()
    {
        Load("mainmenu");
        // The scene change waits on the fader: at 30 frames fadeDir is 1 and the main menu is
        // still loaded, and by 60 frames the stage menu is open.
        Run("tap PlayButton", "wait 30");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.Equal(1, ScreenFader.fadeDir);
        Run("wait 30");
        Assert.Equal("stagemenu", Application.loadedLevelName);
    }

    [Fact]
    public void FollowButtonsOpenTheirLinks()
    {
        Load("mainmenu");
        // openedUrls is emptied first, so only the URLs of the two taps are compared, in tap
        // order.
        Host.openedUrls.Clear();
        Run("tap followFacebook", "tap followTwitter");
        Assert.Equal(new[] { "fb://profile/100000000000000", "twitter://user?screen_name=ExampleStudio" }, Host.openedUrls);
    }

    [Fact]
    public void ConfigButtonOpensAndClosesItsPanel()
    {
        Load("mainmenu");
        Run("tap configButton");
        Assert.True(Anim("configButton").GetBool("Open"));
        Run("tap configButton");
        Assert.False(Anim("configButton").GetBool("Open"));
    }

    [Fact]
    public void SoundButtonSwitchesEverySound()
    {
        Load("mainmenu");
        Assert.Equal(1, gameSounds.MainMenuMusic.audioComp.volume);
        // Turning sound off saves the string off and sets the music and die volumes to 0, and a
        // level loaded afterwards starts its music at 0. Tapping again saves on and restores
        // volume 1.
        Run("tap soundButton");
        Assert.Equal("off", PlayerPrefs.GetString("soundButtonModeOn"));
        Assert.False(Anim("soundButton").GetBool("modeOn"));
        Assert.False(Get<modeOnOffButton>("soundButton").currentMode);
        Assert.Equal(0, gameSounds.MainMenuMusic.audioComp.volume);
        Assert.Equal(0, gameSounds.Die.audioComp.volume);
        Level(4);
        Assert.Equal(0, gameSounds.LevelMusic.audioComp.volume);
        Load("mainmenu");
        Assert.False(Anim("soundButton").GetBool("modeOn"));
        Run("tap soundButton");
        Assert.Equal("on", PlayerPrefs.GetString("soundButtonModeOn"));
        Assert.True(Anim("soundButton").GetBool("modeOn"));
        Assert.Equal(1, gameSounds.MainMenuMusic.audioComp.volume);
    }

    [Fact]
    public void ResetGamePopupDeletesProgress()
    {
        Load("mainmenu");
        PlayerPrefs.SetInt("s1l2", 3);
        // The reset popup sets popupMode. Closing it keeps saved progress, while resetGame deletes
        // the saved key.
        Run("tap formatButton", "wait 60");
        Assert.True(Shown("ResetGamePopup"));
        Assert.True(gameSystem.popupMode);
        Run("tap closePopup", "wait 60");
        Assert.False(Shown("ResetGamePopup"));
        Assert.True(PlayerPrefs.HasKey("s1l2"));
        Run("tap formatButton", "wait 60", "tap resetGame", "wait 60");
        Assert.False(Shown("ResetGamePopup"));
        Assert.False(PlayerPrefs.HasKey("s1l2"));
    }

    [Fact]
    public void EscapeOpensExitPopup()
    {
        Load("mainmenu");
        Run("key Escape", "wait 60");
        Assert.True(Shown("ExitPopup"));
        Run("tap closePopup", "wait 60");
        Assert.False(Shown("ExitPopup"));
        // quit is cleared first, so only the exitGame tap can set it.
        Host.quit = false;
        Run("key Escape", "wait 60", "tap exitGame");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SunGrowsAndTurnsAsTheMenuFadesIn()
    {
        Load("mainmenu");
        // Over 10 frames the sun's scale grows by between 0.04 and 0.17 and it turns 10 degrees,
        // one per frame. GUI alpha drops as the fade-in clears.
        float angle = Find("sunshine").transform.rotation.eulerAngles.z;
        float scale = Find("sunshine").transform.localScale.x;
        float alpha = GUI.color.a;
        Run("wait 10");
        Assert.InRange(Find("sunshine").transform.localScale.x, scale + 0.04f, scale + 0.17f);
        Assert.Equal((angle + 10) % 360, Find("sunshine").transform.rotation.eulerAngles.z, 2);
        Assert.True(GUI.color.a < alpha);
    }

    [Fact]
    public void StageButtonAndBackGoThroughBuildOrder()
    {
        Load("stagemenu");
        Run("tap stage1", "wait 60");
        Assert.Equal("stage1", Application.loadedLevelName);
        Run("tap backButton", "wait 60");
        Assert.Equal("stagemenu", Application.loadedLevelName);
        Run("tap stage1", "wait 60");
        // Escape held for 60 frames goes back only one scene, to stagemenu, so a held key is not
        // repeated. A new press from stagemenu goes on to mainmenu.
        Host.keys.Add(KeyCode.Escape);
        Run("wait 60");
        Host.keys.Clear();
        Run("wait 60");
        Assert.Equal("stagemenu", Application.loadedLevelName);
        Run("key Escape", "wait 60");
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void TapCountsOnlyOnPressHoldAndReleaseOverOneButton()
    {
        Load("mainmenu");
        // Began followed straight by ended, with no frame in between, is not a tap. A release over
        // a different button counts for neither button.
        Commands.Frame(Touch("configButton", TouchPhase.Began));
        Commands.Frame(Touch("configButton", TouchPhase.Ended));
        Assert.False(Anim("configButton").GetBool("Open"));
        Commands.Frame(Touch("configButton", TouchPhase.Began));
        Commands.Frame(Touch("configButton", TouchPhase.Stationary));
        Commands.Frame(Touch("formatButton", TouchPhase.Ended));
        Assert.False(Anim("configButton").GetBool("Open"));
        Assert.False(gameSystem.popupMode);
    }
}
