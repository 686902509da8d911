/*
 * Checks the title screen, the play-screen panels and the save through whole-game runs: page
 * arrows and shop, entering play with the how-to panel, speed, pause, give up, home, sound
 * switches, saving and restarting, help panels, quit, the recommend panel and the tutorial finger.
 * Each test makes a fresh Game, and ClearWave brings a new save through wave 1 so a test can check
 * what a cleared wave leaves behind. Panels are found by their bracketed name lines in the screen
 * text, while timeScale, touchEvent and sound settings are read straight from the game.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The title, the panels and the save.</summary>
public class UiJobTests
{
    /// <summary>
    /// This property reads Game.GM._uiRoot on each use, so it follows the current game.
    /// </summary>
    static UI_root UI => Game.GM._uiRoot;

    /// <summary>From the start, plays the saved wave at speed 3 for 10 s: a new save clears wave 1 (WAVE 2, 5,200, saved).</summary>
    static void ClearWave(Game game)
    {
        game.ToPlayScreen();
        game.Run("GameManager.GameStart", "ButtonAction.SpeedUp", "wait 10");
    }

    [Fact]
    public void TitleScreen_PagesAndShop()
    {
        using Game game = new Game();
        game.Run("MainGame.GameStart", "wait 1");
        MainWindows title = Game.GM.mainWindows;
        // Three presses right reach the third page, where the right arrow hides.
        Assert.Contains("[main_stage3]", game.Run("MainWindows.mainRight", "MainWindows.mainRight", "MainWindows.mainRight"));
        Assert.False(title.main_arrow_right.activeSelf);
        // Three presses left return to page 1: the left arrow is hidden, the right one is back,
        // and page 2 is not shown.
        string screen = game.Run("MainWindows.mainleft", "MainWindows.mainleft", "MainWindows.mainleft");
        Assert.Contains("[main_stage1]", screen);
        Assert.DoesNotContain("[main_stage2]", screen);
        Assert.False(title.main_arrow_left.activeSelf);
        Assert.True(title.main_arrow_right.activeSelf);
        // The shop closes after a short delay: it is still listed 0.5 s after StoreClose and gone
        // 0.2 s later.
        Assert.Contains("[ShopObj]", game.Run("MainWindows.Store", "wait 1", "MainWindows.StoreClose", "wait 0.5"));
        Assert.DoesNotContain("[ShopObj]", game.Run("wait 0.2"));
    }

    [Fact]
    public void IntoTheGame_PlayScreenAndHowToPlay()
    {
        using Game game = new Game();
        // 0.5 s after GridStart the title is still up; 0.2 s more and the play screen has replaced
        // it.
        Assert.Contains("mainWindows/bestScore", game.Run("MainGame.GameStart", "wait 1", "MainWindows.GridStart", "wait 0.5"));
        string screen = game.Run("wait 0.2");
        Assert.DoesNotContain("mainWindows/", screen);
        // A new save enters at wave 1 with 5,000 and the how-to panel showing, and the in-game
        // music plays.
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 1", screen);
        Assert.Contains("prive_label: 5,000", screen);
        Assert.Contains("[howtoPlayObj]", screen);
        Assert.Same(Game.GM.SoundManager.InGameBGM, Game.GM.SoundManager.as_BGM.clip);
        // Touch stays off while the how-to panel is open and comes back when it closes.
        Assert.False(Game.GM.touchEvent.enabled);
        Assert.DoesNotContain("[howtoPlayObj]", game.Run("UI_root.HowToPlay_Close"));
        Assert.True(Game.GM.touchEvent.enabled);
    }

    [Fact]
    public void Speed_SwitchesGameSpeedAndIcon()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        game.Run("GameManager.GameStart", "ButtonAction.SpeedUp");
        // The first press sets speed 3 with icon_speed; the second returns to 1 with icon_play.
        Assert.Equal(3f, Game.GM.GameSpeed);
        Assert.Equal("icon_speed", UI.SpeedUp_sprite.spriteName);
        game.Run("ButtonAction.SpeedUp");
        Assert.Equal(1f, Game.GM.GameSpeed);
        Assert.Equal("icon_play", UI.SpeedUp_sprite.spriteName);
    }

    [Fact]
    public void Pause_FreezesAndShowsThePanelForPlayOrHome()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // Pausing out of a wave shows the out-of-play variant and freezes time at 0; pressing
        // again removes the panels and restores 1.
        string screen = game.Run("ButtonAction.Pause");
        Assert.Contains("[GamePauseObj]\n[GameUnPlayPaues]", screen);
        Assert.DoesNotContain("[GamePlayPaues]", screen);
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("Paues]", game.Run("ButtonAction.Pause"));
        Assert.Equal(1f, Time.timeScale);
        // Paused during a wave, 5 s of waiting spawns nothing: the counter stays at 0 of 20 and
        // the in-play variant shows.
        screen = game.Run("GameManager.GameStart", "wait 1", "ButtonAction.Pause", "wait 5");
        Assert.Contains("[GamePauseObj]\n[GamePlayPaues]", screen);
        Assert.Contains("enemyCount_label: 0/20", screen);
        Assert.Equal(0f, Time.timeScale);
        // Backing out of the quit dialog leaves the game paused.
        screen = game.Run("key Escape", "ButtonAction.QuitNo", "wait 5");
        Assert.Contains("[GamePauseObj]\n[GamePlayPaues]", screen);
        Assert.Contains("enemyCount_label: 0/20", screen);
        // Touch stays off while the game is paused.
        Assert.False(Game.GM.touchEvent.enabled);
    }

    [Fact]
    public void GiveUp_InPlayResetsProgressAndStaysOnPlayScreen()
    {
        using Game game = new Game();
        ClearWave(game);
        // After the clear, the run upgrades red, mutes music and pauses in a new wave before
        // giving up.
        game.Run("ButtonAction.ColorUpgrade red", "ButtonAction.BGM", "GameManager.GameStart", "wait 1", "ButtonAction.Pause");
        // Giving up resets wave, money and red's price and level, unpauses, and stays on the play
        // screen with four units at hp 10; the muted music and best wave 2 remain.
        string screen = game.Run("ButtonAction.GameGiveUp", "wait 1");
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 1", screen);
        Assert.Contains("prive_label: 5,000", screen);
        Assert.Contains("red/needCoin: 100", screen);
        Assert.Contains("red/Lv: Lv.1", screen);
        Assert.DoesNotContain("[GamePauseObj]", screen);
        Assert.DoesNotContain("mainWindows/", screen);
        Assert.False(Game.GM.isPlay);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(4, Game.GM.PM.myPlayers.FindAll(p => p.isLive && p.hp == 10f).Count);
        Assert.True(Game.GM.SoundManager.as_BGM.mute);
        Assert.Equal(2, ObscuredPrefs.GetInt(Shared.BestWave()));
        // The explain panel shows red back at level 1 as well.
        Assert.Contains("color_Explain/red_Lv: Lv.1", game.Run("UI_root.ExplainOpen"));
    }

    [Fact]
    public void GiveUp_OutOfPlayGoesBackToTitle()
    {
        using Game game = new Game();
        ClearWave(game);
        // Out of a wave, giving up goes to the title with best 2, and entering play again starts
        // at wave 1.
        string screen = game.Run("ButtonAction.GameGiveUp", "wait 1");
        Assert.Contains("mainWindows/bestScore: [FF004FFF]BEST[-] [ACACACFF]2[-]", screen);
        Assert.DoesNotContain("wave_label", screen);
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 1", game.Run("MainWindows.GridStart", "wait 1"));
    }

    [Fact]
    public void Home_SavesAndGoesBackToTitle()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // Home saves money 4,900 and red level 2, and both show again on the play screen.
        string screen = game.Run("ButtonAction.ColorUpgrade red", "ButtonAction.GameHome", "wait 1");
        Assert.Contains("mainWindows/bestScore", screen);
        Assert.DoesNotContain("wave_label", screen);
        Assert.Equal(4900, ObscuredPrefs.GetInt(Shared.Prive()));
        Assert.Equal(2, ObscuredPrefs.GetInt(Shared.Red_Lv()));
        screen = game.Run("MainWindows.GridStart", "wait 1");
        Assert.Contains("prive_label: 4,900", screen);
        Assert.Contains("red/Lv: Lv.2", screen);
    }

    [Fact]
    public void SoundSettings_SwitchAndComeBackOnNextStart()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // With both toggles off, music is muted, effects are off and the three off-sprites are
        // enabled.
        game.Run("ButtonAction.BGM", "ButtonAction.EffectSound");
        Assert.True(Game.GM.SoundManager.as_BGM.mute);
        Assert.False(Game.GM.SoundManager.isEffect);
        Assert.True(UI.bgmToggleOff.enabled && UI.bgmUnToggleOff.enabled && UI.effectSoundToggleOff.enabled);
        Assert.False(UI.bgmToggleOn.enabled || UI.bgmUnToggleOn.enabled || UI.effectSoundUnToggleOn.enabled);
        // After a restart the saved settings return, and pressing both toggles again turns sound
        // back on.
        game.Restart();
        game.Run("MainGame.GameStart", "wait 1");
        Assert.True(Game.GM.SoundManager.as_BGM.mute);
        Assert.False(Game.GM.SoundManager.isEffect);
        Assert.True(UI.bgmToggleOff.enabled && !UI.effectSoundUnToggleOn.enabled);
        game.Run("ButtonAction.BGM", "ButtonAction.EffectSound");
        Assert.False(Game.GM.SoundManager.as_BGM.mute);
        Assert.True(Game.GM.SoundManager.isEffect && UI.bgmToggleOn.enabled && UI.effectSoundToggleOn.enabled);
    }

    [Fact]
    public void SaveAndLoad_RestartBringsTheGameBack()
    {
        using Game game = new Game();
        ClearWave(game);
        // Records each slot as colour:hp, or a dash when empty, to compare after the restart.
        string hp = string.Join(",", Game.GM.PM.myPlayers.ConvertAll(p => p.isLive ? p.myColor + ":" + (int)p.hp : "-"));
        // Purchases go through only between these lines, buying ad removal and red socket stones.
        UnityEngine.Purchasing.StandInStore.PurchasesPaid = true;
        game.Run("ButtonAction.RemovalADS", "ButtonAction.Sorket_buy red");
        UnityEngine.Purchasing.StandInStore.PurchasesPaid = false;
        // The blue upgrade costs 100, taking the 5,200 from the clear down to 5,100.
        game.Run("ButtonAction.ColorUpgrade blue", "ButtonAction.GameHome", "wait 1");
        game.Restart();
        Assert.Contains("bestScore: [FF004FFF]BEST[-] [ACACACFF]2[-]", game.Run("MainGame.GameStart", "wait 1"));
        string screen = game.Run("MainWindows.GridStart", "wait 1");
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 2", screen);
        Assert.Contains("prive_label: 5,100", screen);
        Assert.Contains("blue/Lv: Lv.2", screen);
        Assert.Contains("blue/needCoin: 200", screen);
        // A returning save skips the how-to panel, and the banner stays hidden after the ad
        // removal.
        Assert.DoesNotContain("[howtoPlayObj]", screen);
        Assert.DoesNotContain("[banner]", screen);
        Assert.Contains("red/Lv_label: 20", screen);
        Assert.Equal(hp, string.Join(",", Game.GM.PM.myPlayers.ConvertAll(p => p.isLive ? p.myColor + ":" + (int)p.hp : "-")));
    }

    [Fact]
    public void HelpPanels_OpenAndClose()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // The explain panel turns touch off until it closes.
        Assert.Contains("[ColorExplainObj]", game.Run("UI_root.ExplainOpen"));
        Assert.False(Game.GM.touchEvent.enabled);
        Assert.DoesNotContain("[ColorExplainObj]", game.Run("UI_root.ExplainClose", "wait 1"));
        Assert.True(Game.GM.touchEvent.enabled);
        Assert.Contains("[howtoPlayObj]", game.Run("ButtonAction.Pause", "ButtonAction.Pause_HowtoPlay"));
        Assert.DoesNotContain("[howtoPlayObj]", game.Run("UI_root.HowToPlay_Close", "ButtonAction.Pause"));
        Assert.Contains("[howtoPlayObj]", game.Run("UI_root.HowToPlay_Open"));
        // GameOver during a wave shows the game-over panel after 1.5 s, without the dev info.
        string screen = game.Run("UI_root.HowToPlay_Close", "GameManager.GameStart", "GameManager.GameOver", "wait 1.5");
        Assert.Contains("[GameOverObj]", screen);
        Assert.DoesNotContain("[devInfo]", screen);
        // The dev info panel stays 1.9 s after its close button is pressed and is gone 0.2 s
        // later.
        Assert.Contains("[devInfo]", game.Run("GameOver.DevInfoOpen", "GameOver.devInfoClose", "wait 1.9"));
        Assert.DoesNotContain("[devInfo]", game.Run("wait 0.2"));
    }

    [Fact]
    public void Quit_EscapeOpensDialogAndQuitEnds()
    {
        using Game game = new Game();
        game.Run("MainGame.GameStart", "wait 1");
        // Escape opens the quit dialog and freezes time; QuitNo closes it and unfreezes time,
        // while QuitYes asks the host to quit.
        Assert.Contains("[QuitObj]", game.Run("key Escape"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("[QuitObj]", game.Run("ButtonAction.QuitNo"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("[QuitObj]", game.Run("key Escape", "ButtonAction.QuitYes"));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Recommend_OpensOnFirstClearToWave11()
    {
        using Game game = new Game();
        // Wave 11 is seeded as both current and best wave, so the clear reaches 12 for the first
        // time.
        ObscuredPrefs.SetInt(Shared.Wave_Lv(), 11);
        ObscuredPrefs.SetInt(Shared.BestWave(), 11);
        ClearWave(game);
        // Five seconds more let the recommend panel appear, and touch is off while it shows.
        string screen = game.Run("wait 5");
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 12", screen);
        Assert.Contains("[RecommendObj]", screen);
        Assert.False(Game.GM.touchEvent.enabled);
        Assert.DoesNotContain("[RecommendObj]", game.Run("ButtonAction.RecommendNO"));
        Assert.True(Game.GM.touchEvent.enabled);
        // Opened by hand the panel freezes time, and Yes closes it and restores time.
        Assert.Contains("[RecommendObj]", game.Run("ButtonAction.RecommendOpen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("[RecommendObj]", game.Run("ButtonAction.RecommendYes"));
        Assert.Equal(1f, Time.timeScale);
        // RateUs closes the panel as well.
        Assert.DoesNotContain("[RecommendObj]", game.Run("ButtonAction.RecommendOpen", "ButtonAction.RateUs"));
    }

    [Fact]
    public void Tutorial_FingerOnTheCreateSpotForAboutTwoSeconds()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // 0.6 s into play the finger shows at unit 14's position on its first frame.
        game.Run("wait 0.6");
        Assert.True(UI.fingerObj.activeInHierarchy && UI.finger_1.gameObject.activeInHierarchy);
        Assert.Equal(Game.GM.PM.myPlayers[14].transform.position, UI.fingerObj.transform.position);
        // One second later the second frame shows; after 1.5 s more both frames are hidden.
        game.Run("wait 1");
        Assert.True(UI.finger_2.gameObject.activeInHierarchy);
        game.Run("wait 1.5");
        Assert.False(UI.finger_1.gameObject.activeSelf || UI.finger_2.gameObject.activeSelf);
    }
}
