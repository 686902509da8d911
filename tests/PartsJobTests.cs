/*
 * Checks the smaller features end to end by driving a Game with text commands: colour upgrades in
 * and out of a wave, shop purchases with the store flag off and on, the one-second restore
 * loading, the leaderboard report, external links, and effects that appear and then go away. Each
 * test builds its own Game in a using block and reaches the title or play screen before acting.
 * Printed swaps Console.Out around Run, so text the game prints, such as leaderboard lines or
 * opened addresses, can be checked separately from the screen dump that Run returns.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Upgrades, shop, restore, leaderboard, links, effects and small parts.</summary>
public class PartsJobTests
{
    /// <summary>Runs commands and returns what the program printed to standard output meanwhile.</summary>
    static string Printed(Game game, params string[] commands)
    {
        // The old writer is kept so the finally block can put it back even if a command throws;
        // otherwise later tests would keep writing into this test's StringWriter.
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { game.Run(commands); }
        finally { Console.SetOut(old); }
        // Only what was printed during these commands is returned, not the screen text that Run
        // itself gives back.
        return output.ToString();
    }

    [Fact]
    public void Upgrade_BuysLevelOutOfPlayAndIsRefusedInAWave()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // Out of a wave the red upgrade succeeds: level 2, next price 200, and money falls from
        // the new-save 5,000 by the 100 paid, while yellow still asks its first price of 100.
        string screen = game.Run("ButtonAction.ColorUpgrade red", "wait 1");
        Assert.Contains("red/Lv: Lv.2", screen);
        Assert.Contains("red/needCoin: 200", screen);
        Assert.Contains("red/powerLabel: 73", screen);
        Assert.Contains("prive_label: 4,900", screen);
        Assert.Contains("yellow/needCoin: 100", screen);

        // During a wave the same press is refused: the button shakes, the coin display scales, and
        // level and money keep their values from the first purchase.
        screen = game.Run("GameManager.GameStart", "ButtonAction.ColorUpgrade red");
        Assert.True(Game.GM._uiRoot.upgrateBtn[0]._shake.enabled);
        Assert.True(Game.GM._uiRoot._coinScale.enabled);
        Assert.Contains("red/Lv: Lv.2", screen);
        Assert.Equal(4900, Game.GM.money);
    }

    [Fact]
    public void Shop_UnpaidGrantsNothingPaidGrantsEachProduct()
    {
        using Game game = new Game();
        // With PurchasesPaid left false, ad removal and the socket purchase grant nothing: loading
        // is hidden again, the no-ads save flag stays false and the no-ads icon still shows.
        game.Run("MainGame.GameStart", "wait 1", "ButtonAction.RemovalADS", "ButtonAction.Sorket_buy red");
        Assert.False(Game.GM.LoadingObj.activeSelf);
        Assert.False(Game.GM.SL._isNoADS);
        Assert.True(Game.GM.mainWindows.IsNoadsIcon.activeSelf);
        try
        {
            // The flag is static and shared, so it is set inside try and reset in finally, which
            // keeps later tests on unpaid purchases.
            StandInStore.PurchasesPaid = true;
            string screen = game.Run("ButtonAction.RemovalADS", "ButtonAction.CoinUpgrade", "ButtonAction.UPGRADEPACK", "ButtonAction.Sorket_buy red", "wait 0.1");
            Assert.False(Game.GM._uiRoot.banner.activeSelf);
            Assert.False(Game.GM.mainWindows.IsNoadsIcon.activeSelf);
            Assert.True(Game.GM.mainWindows.coinbooster.activeSelf);
            Assert.False(Game.GM.LoadingObj.activeSelf);
            // Blue reads 20 although only the red socket was bought, so another product in this
            // run also raises socket counts.
            Assert.Contains("red/Lv_label: 40", screen);
            Assert.Contains("blue/Lv_label: 20", screen);
            Assert.False(Game.GM.mainWindows._upgradePackadsCol.enabled);
        }
        finally { StandInStore.PurchasesPaid = false; }
        // The pack's levels apply when the game starts over.
        string play = game.Run("MainWindows.GridStart", "wait 1", "UI_root.HowToPlay_Close", "GameManager.GameStart", "ButtonAction.GameGiveUp", "wait 1");
        // Giving up resets progress, yet blue then sits at level 5 with a next price of 150 from
        // the pack, where a new save would start at level 1 and 100.
        Assert.Contains("blue/Lv: Lv.5", play);
        Assert.Contains("blue/needCoin: 150", play);
        // Restart rebuilds the game from saved prefs only, so pack ownership, its icon and the
        // disabled collider must all come back from the save.
        game.Restart();
        game.Run("MainGame.GameStart", "wait 1");
        Assert.True(Game.GM.SL._isUpgradePack && Game.GM.mainWindows.upgradepack.activeSelf);
        Assert.False(Game.GM.mainWindows._upgradePackadsCol.enabled);
    }

    [Fact]
    public void Restore_ShowsLoadingForOneSecond()
    {
        using Game game = new Game();
        // After 0.9 s the loading panel is still up; the further 0.2 s passes the one-second mark,
        // and by then it must be gone.
        game.Run("MainGame.GameStart", "wait 1", "ButtonAction.ReStore", "wait 0.9");
        Assert.True(Game.GM.LoadingObj.activeSelf);
        game.Run("wait 0.2");
        Assert.False(Game.GM.LoadingObj.activeSelf);
    }

    [Fact]
    public void LeaderBoard_ShowsBestWaveReported()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // Before any clear there is no best wave to report.
        Assert.Contains("Leaderboard: no scores", Printed(game, "ButtonAction.LeaderBoard"));
        // The first clear stores the best wave; the second beats it and reports it.
        game.Run("GameManager.GameStart", "wait 15", "GameManager.GameStart", "wait 20");
        // \S+ accepts whatever board name comes before the score; 3 is the wave reached after two
        // clears from wave 1.
        Assert.Matches(@"Leaderboard \S+: 3", Printed(game, "ButtonAction.LeaderBoard"));
    }

    [Fact]
    public void Links_OpenTheirAddresses()
    {
        using Game game = new Game();
        game.Run("MainGame.GameStart", "wait 1");
        // Five buttons are pressed but only four addresses are checked; the count below asserts
        // exactly four OpenURL lines, so one of the five prints none.
        string printed = Printed(game, "ButtonAction.youtube", "ButtonAction.facebook", "ButtonAction.percent", "ButtonAction.RateUs", "ButtonAction.Star");
        Assert.Contains("OpenURL: https://www.youtube.com/channel/", printed);
        Assert.Contains("OpenURL: https://m.facebook.com/", printed);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", printed);
        Assert.Contains("OpenURL: market://details?id=com.example.game", printed);
        // Split returns one more piece than there are separators, hence the minus one.
        Assert.Equal(4, printed.Split("OpenURL").Length - 1);
    }

    [Fact]
    public void Effects_DamageNumbersDeathEffectsAndCoinsComeAndGo()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        // Spawned effects live as children of the pools, so counting EffectSpriteAnim beneath
        // pool_bundle shows whether any are alive.
        Transform pools = Game.GM.pool_bundle.transform;
        // Five seconds into wave 1, hits have produced damage labels on the top layer and effects
        // in the pools.
        string screen = game.Run("GameManager.GameStart", "wait 5");
        Assert.Contains("_TopLayer/_Damage_Label(Clone): ", screen);
        Assert.NotEmpty(pools.GetComponentsInChildren<EffectSpriteAnim>());
        game.Run("wait 4");
        // Four seconds later, coins are present under CoinView.
        Assert.NotEmpty(Game.GM._uiRoot.CoinView.GetComponentsInChildren<CoinCreate>());
        // Console.Error is captured because the interstitial request is logged there rather than
        // shown on screen.
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { screen = game.Run("wait 4"); }
        finally { Console.SetError(old); }
        // By 13 s the interstitial has been requested, and every damage label, effect and coin has
        // gone.
        Assert.Contains("IronSource: showInterstitial", log.ToString());
        Assert.DoesNotContain("_Damage_Label(Clone)", screen);
        Assert.Empty(pools.GetComponentsInChildren<EffectSpriteAnim>());
        Assert.Empty(Game.GM._uiRoot.CoinView.GetComponentsInChildren<CoinCreate>());
    }
}
