/*
 * Plays whole waves through Game.Play, which seeds saved prefs from key and value pairs before the
 * test acts, then checks wave counting, losing, continuing, curing, random boxes, boss and big
 * waves, coloured lines and unit placement on the board. Results are read from the screen text Run
 * returns, directly from GameManager and its PlayerManager and EnemyManager, and from
 * ObscuredPrefs, where the game saves. WaitUntil lets time pass in quarter-second steps, so a test
 * waits only as long as an event needs and fails if the limit passes first.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using BC = GameManager.BulletColor;

/// <summary>Play: waves, losing, continuing, cure, boxes, bosses, lines and units on the board.</summary>
public class PlayJobTests
{
    /// <summary>
    /// Because this is a property, each use reads Game.GM afresh instead of keeping a value
    /// captured once.
    /// </summary>
    static GameManager GM => Game.GM;

    /// <summary>Lets game time pass a quarter second at a time until the condition holds (at most the given seconds).</summary>
    static void WaitUntil(Game game, Func<bool> done, float seconds)
    {
        // The condition is checked before every step, so one already true costs no time; the loop
        // runs at most seconds / 0.25 steps, for example 80 steps for 20 s.
        for (float t = 0; t < seconds && !done(); t += 0.25f)
            game.Run("wait 0.25");
        // Fails the test when time runs out before the condition holds.
        Assert.True(done());
    }

    /// <summary>
    /// The four socket stone keys in the order red, yellow, green, blue; index i matches
    /// SorketViewList[i + 1] on screen.
    /// </summary>
    static string[] SocketKeys => new[] { Shared.sorket_red(), Shared.sorket_yellow(), Shared.sorket_green(), Shared.sorket_blue() };

    [Fact]
    public void PlayWave_CountsDeadOfTotal_RefusesASecondStart_SavesAndReportsANewBest()
    {
        using Game game = Game.Play(Shared.BestWave(), 1);
        // Picks the one enemy counter line; after 4 s some of wave 1's 20 enemies must be dead.
        string label = game.Run("GameManager.GameStart", "wait 4").Split('\n').Single(l => l.Contains("enemyCount_label"));
        Assert.Matches(@"enemyCount_label: [1-9]\d*/20$", label);
        Assert.Contains("_Damage_Label(Clone)", Host.Screen());
        // A second GameStart during the wave leaves the counter line unchanged, so the wave was
        // not started again.
        Assert.Contains(label, game.Run("GameManager.GameStart"));
        WaitUntil(game, () => !GM.isPlay, 20);
        // Clearing wave 1 pays 200, shown on the clear panel.
        Assert.Contains("GameClearObj/Getmoney_label: 200", game.Run("wait 1"));
        // The save now holds wave 2, money 5,000 + 200 = 5,200 and best wave 2.
        Assert.Equal(2, ObscuredPrefs.GetInt(Shared.Wave_Lv()));
        Assert.Equal(5200, ObscuredPrefs.GetInt(Shared.Prive()));
        Assert.Equal(2, ObscuredPrefs.GetInt(Shared.BestWave()));
        // The node string has three fields per unit (node, colour, hp), so its piece count divided
        // by 3 equals the number of live units.
        Assert.Equal(GM.PM.LivePlayer(), ObscuredPrefs.GetString(Shared.PlayerNode()).Split('|').Length / 3);
        // Console.Out is swapped so the leaderboard report, which reaches the console rather than
        // the screen, can be read.
        TextWriter stdout = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        game.Run("ButtonAction.LeaderBoard");
        Console.SetOut(stdout);
        Assert.Contains(": 2", printed.ToString());
    }

    [Fact]
    public void Lose_DeadUnitGoesDark_LastShakes_GameOverShowsWavesAndMoney()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 3, Shared.BestWave(), 7, Shared.Prive(), 1234, Shared.PlayerNode(), "0|red|1|1|yellow|1");
        // Nodes 0 and 1 come from the seeded string as red and yellow, each with hp 1, so either
        // may die first.
        Player red = GM.PM.myPlayers[0], yellow = GM.PM.myPlayers[1];
        game.Run("GameManager.GameStart");
        WaitUntil(game, () => GM.PM.LivePlayer() < 2, 20);
        // Whichever unit fell first must be tinted black.
        Player dead = red.isLive ? yellow : red;
        Assert.Equal(Shared.Color_Black(), dead.GetComponent<UISprite>().color);
        Assert.True(GM._uiRoot.playerDead_alpha.enabled);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<EffectSpriteAnim>());
        WaitUntil(game, () => GM.isGameOver, 20);
        Assert.True((red.isLive ? red : yellow)._shake.enabled);
        // 2.5 s after game over, the panel shows the seeded wave 3, best 7 and money 1,234 with
        // thousands grouped.
        string screen = game.Run("wait 2.5");
        Assert.Contains("GameOverObj/CurrentWave: 3", screen);
        Assert.Contains("GameOverObj/BestWave: 7", screen);
        Assert.Contains("GameOverObj/money: 1,234", screen);
        // Starting a wave after game over leaves isPlay false.
        game.Run("GameManager.GameStart");
        Assert.False(GM.isPlay);
    }

    [Fact]
    public void Continue_AfterLosing_BringsBackTheWaveStart()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 3, Shared.Prive(), 1234, Shared.Red_Lv(), 4, Shared.PlayerNode(), "5|green|1");
        game.Run("GameManager.GameStart");
        // A single green unit with hp 1 soon loses the wave, and the game-over panel appearing is
        // the signal to continue.
        WaitUntil(game, () => GM._uiRoot.GameOverObj.activeSelf, 30);
        // Continuing removes the panel and brings back the state saved at the wave's start: wave
        // 3, money 1,234, red level 4 and the green unit at node 5 with hp 1, with touch back on.
        string screen = game.Run("ButtonAction.GameADS");
        Assert.DoesNotContain("[GameOverObj]", screen);
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 3", screen);
        Assert.Contains("prive_label: 1,234", screen);
        Assert.Equal(4, GM.PM.red_lv);
        Player unit = GM.PM.myPlayers[5];
        Assert.True(unit.isLive && unit.myColor == BC.green && unit.hp == 1);
        Assert.True(GM.PM.PlayerCheck());
        Assert.True(GM.touchEvent.enabled);
        // Going home and back shows the same wave and money, so the restored state was saved as
        // well.
        screen = game.Run("ButtonAction.GameHome", "wait 1", "MainWindows.GridStart", "wait 1");
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 3", screen);
        Assert.Contains("prive_label: 1,234", screen);
    }

    [Fact]
    public void Cure_BringsEveryLiveUnitToFullHpWithTheHealingEffect()
    {
        using Game game = Game.Play(Shared.PlayerNode(), "0|red|3|6|blue|7");
        // Cure is pressed out of a wave; both live units reach the full hp of 10, and one healing
        // effect is pooled for each.
        game.Run("ButtonAction.PlayerCure");
        Assert.Equal(new[] { 10f, 10f }, GM.PM.myPlayers.Where(p => p.isLive).Select(p => p.hp));
        Assert.Equal(2, T_ObjPoolManager.Instance.GetPool(Shared.Healing()).GetComponentsInChildren<HealingEffect>().Length);
    }

    [Fact]
    public void RandomBox_AfterItsAnimationOneColourGainsStonesShownOnItsSocketView()
    {
        using Game game = Game.Play();
        // One second in, the box animation is still showing, and touch is off so the board cannot
        // change.
        Assert.Contains("[RandomBox]", game.Run("ButtonAction.RandomBox", "wait 1"));
        Assert.False(GM.touchEvent.enabled);
        // After 5 s in all, the box is gone and stones have been granted.
        Assert.DoesNotContain("[RandomBox]", game.Run("wait 4"));
        int[] stones = SocketKeys.Select(k => ObscuredPrefs.GetInt(k, 0)).ToArray();
        // Exactly one colour gains stones, and the count lies between 1 and 3.
        Assert.Single(stones, s => s > 0);
        int colour = Array.FindIndex(stones, s => s > 0);
        Assert.InRange(stones[colour], 1, 3);
        // SorketViewList sits one place ahead of SocketKeys, hence colour + 1.
        Assert.Equal(stones[colour].ToString(), GM._uiRoot.SorketViewList[colour + 1].Lv_label.text);
        Assert.True(GM.touchEvent.enabled);
    }

    [Fact]
    public void BossWave_KillingTheBossClearsTheWaveAndOpensABoxByItself()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 10, Shared.sorket_red(), 2000);
        // Wave 10 is a boss wave; the 2000 red socket stones raise red damage by that percentage
        // under the socket rule tested in RuleTests.
        game.Run("GameManager.GameStart", "wait 2.5");
        // After 2.5 s the boss warning is over and exactly one boss exists.
        EnemyColor boss = GM.EM._enemys.Single(e => e.isBoss);
        Assert.True(GM._uiRoot.bossProgressBar.gameObject.activeSelf);
        game.Run("wait 10.5");
        Assert.True(GM.EM._enemys.Count > 1); // reinforcements
        for (int i = 0; i < 5 && GM.wave == 10; i++) // red soldiers' explosions at the boss, as one that hits a reinforcement beside it fires
        {
            // Calls red's blast directly at the boss position, at most five times, stopping as
            // soon as the wave advances.
            GM.Battle_Action.S_Red(boss.transform.position, 0, false, 0);
            game.Run("wait 0.1");
            // The boss bar must stay below full after every blast.
            Assert.True(GM._uiRoot.bossProgressBar.value < 1f);
        }
        // Killing the boss clears the wave even with reinforcements alive, and they are removed
        // along with it.
        Assert.Equal(11, GM.wave);
        Assert.Empty(GM.EM._enemys);
        // The box opens 1.5 s after the clear without RandomBox being pressed.
        Assert.Contains("[RandomBox]", game.Run("wait 1.5"));
        game.Run("wait 5");
        Assert.InRange(SocketKeys.Sum(k => ObscuredPrefs.GetInt(k, 0)) - 2000, 1, 5); // a box of 1 to 5 stones
    }

    [Fact]
    public void BigWave_BigEnemiesWithBars_AndANerfSlowsOneColour()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 5);
        // NerFOn shows the nerf panel and sets the cooldown of exactly one colour to 10 s.
        string screen = game.Run("GameManager.NerFOn");
        Assert.Contains("[nerfObj]", screen);
        Assert.Single(new[] { BC.red, BC.yellow, BC.green, BC.blue }, c => GM.Battle_Action.ColorCoolTime(c) == 10f);
        game.Run("GameManager.GameStart", "wait 1");
        // Wave 5 spawns two big enemies of type 3, each with its Boss marker active and its bar in
        // the hierarchy.
        Assert.Equal(2, GM.EM._enemys.Count);
        Assert.All(GM.EM._enemys, e => Assert.True(e.type == 3 && e.Boss.activeSelf && e.progressBar.gameObject.activeInHierarchy));
        WaitUntil(game, () => GM.EM._enemys.Any(e => e.progressBar.value < 1f), 5); // soldiers that reach them hurt them
    }

    [Fact]
    public void UnitHp_EachBigEnemyThatGetsThroughTakesFive()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 5, Shared.PlayerNode(), "1|yellow|10|2|green|10");
        game.Run("GameManager.GameStart");
        // Waiting for play to end: wave 6 means wave 5 counts as cleared, while the two units of
        // hp 10 lost 5 for each big enemy, 20 − 2 × 5 = 10 in total.
        WaitUntil(game, () => !GM.isPlay, 30);
        Assert.Equal(6, GM.wave);
        Assert.Equal(20f - 2 * 5, GM.PM.myPlayers.Where(p => p.isLive).Sum(p => p.hp));
    }

    [Fact]
    public void Lines_ShowTheirGradeOutOfPlay_AndSendDoubleColourSoldiersInPlay()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 6, Shared.Prive(), 100);
        // Out of play, the lines between neighbouring units show their grades; the default board
        // gives 3, 5 and 3, matching the pair grades in RuleTests.
        string screen = game.Run("wait 2");
        Assert.Equal(new[] { "3", "5", "3" }, screen.Split('\n').Where(l => l.StartsWith("m_ColorGrade/")).Select(l => l.Split(": ")[1]));
        // During a wave the grades hide, and after 9.5 s of wave 6 the lines have sent soldiers
        // marked by color_Line, one of them showing the red and yellow double sprite.
        screen = game.Run("GameManager.GameStart", "wait 9.5");
        Assert.DoesNotContain("m_ColorGrade", screen);
        SoldierColor[] doubles = T_ObjPoolManager.Instance.GetPool("soldier").GetComponentsInChildren<SoldierColor>().Where(s => s.color_Line != null).ToArray();
        Assert.Contains(doubles, s => s._childSprite.gameObject.activeSelf && s._childSprite.spriteName == "fire_thunder");
    }

    [Fact]
    public void UnitsOnTheBoard_CreateChangeAndMove_RefusedOverAClusterOfThree()
    {
        using Game game = Game.Play(Shared.Prive(), 5000, Shared.PlayerNode(), "0|red|10|1|red|10|2|yellow|10|3|blue|10|8|red|10|10|red|10");
        // Tapping empty slot 4 opens the colour grid priced 200 × (6 live + 1) = 1,400.
        string screen = game.Run("tap slot4");
        Assert.Contains("ColorGrid/money_Label: 1,400", screen);
        Assert.True(GM.touchEvent.colorGrid.Colors[0].blind.gameObject.activeSelf); // red would join slots 0, 1 and 8
        // Red is blinded, so choosing it and creating leaves slot 4 empty.
        screen = game.Run("tap red", "tap CreateObj");
        Assert.Contains(" 4 dead,", screen);
        // Green is created for 1,400: 5,000 − 1,400 = 3,600.
        screen = game.Run("tap green", "tap CreateObj");
        Assert.Contains("prive_label: 3,600", screen);
        Assert.Contains(" 4 green 10,", screen);
        // Changing slot 4's unit to blue costs the flat 500: 3,600 − 500 = 3,100.
        screen = game.Run("tap slot4", "tap blue", "tap CureObj");
        Assert.Contains("prive_label: 3,100", screen);
        Assert.Contains(" 4 blue 10,", screen);
        // The first drag moves blue from 4 to the empty slot 15; the second is refused, so slot 5
        // stays empty and slot 10 keeps red.
        screen = game.Run("drag slot4 slot15", "drag slot10 slot5");
        Assert.Contains(" 4 dead, 5 dead,", screen);
        Assert.Contains(" 10 red 10,", screen);
        Assert.Contains(" 15 blue 10", screen);
        // Home saves the live units in node order, with blue at 15 and no unit at 4.
        game.Run("ButtonAction.GameHome", "wait 1");
        Assert.Equal("0|red|10|1|red|10|2|yellow|10|3|blue|10|8|red|10|10|red|10|15|blue|10", ObscuredPrefs.GetString(Shared.PlayerNode()));
    }
}
