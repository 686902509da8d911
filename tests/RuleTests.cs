/*
 * Pins the numeric rules the job tests rely on: enemy count and hp for each wave, colour damage
 * and cooldown by level, socket and nerf, line grades and spawn intervals, upgrade and unit
 * prices, saving and restoring, the enemy pool ring, and the colour tables in Shared. Most tests
 * seed a save with Game.Play and read values straight from GameManager and its managers; a few use
 * reflection to run a private piece alone. InlineData rows hold worked cases, with the rule each
 * one exercises written beside it.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using BC = GameManager.BulletColor;

/// <summary>The rules the jobs rest on, run inside the program as the example joins it.</summary>
public class RuleTests
{
    /// <summary>
    /// This property reads Game.GM.PM on each use, so it follows the current game.
    /// </summary>
    static PlayerManager PM => Game.GM.PM;

    [Theory]
    [InlineData(1, "0/20")]  // odd wave % 5: one by one, wave % 10 up to 2 gives 20
    [InlineData(13, "0/40")] // wave % 10 up to 4
    [InlineData(16, "0/60")] // up to 6
    [InlineData(18, "0/80")] // up to 8
    [InlineData(2, "0/60")]  // even wave % 5: a spawner pattern, 4 cycles of 15
    [InlineData(4, "0/90")]  // 6 cycles
    [InlineData(5, "0/2")]   // fifth wave: the big enemies it spawns, 2 up to wave 20
    public void WaveStart_CountsEnemiesOfThePattern(int wave, string count)
    {
        using Game game = Game.Play(Shared.Wave_Lv(), wave);
        // At wave start the counter reads 0 out of the total, so its denominator is the wave's
        // full enemy count.
        Assert.Contains("enemyCount_label: " + count, game.Run("GameManager.GameStart"));
    }

    [Theory]
    [InlineData(3, 24)]   // 8 a wave
    [InlineData(11, 96)]  // +10% from wave 10
    [InlineData(21, 201)] // +20%
    [InlineData(31, 322)] // +30%
    [InlineData(41, 426)] // +30%
    [InlineData(51, 571)] // +40%
    [InlineData(61, 732)] // +50%
    [InlineData(5, 400)]  // big enemies: 10 times
    public void WaveStart_GivesEnemiesTheWaveHp(int wave, int hp)
    {
        using Game game = Game.Play(Shared.Wave_Lv(), wave);
        game.Run("GameManager.GameStart");
        // Enemies get their hp when they spawn, and the first one stands for the wave: wave 3
        // gives 3 × 8 = 24, and wave 11 gives 88 × 1.1 = 96.8, truncated to 96.
        Assert.Equal(hp, Game.GM.EM._enemys[0].hp);
    }

    [Theory]
    [InlineData(1)] // one by one
    [InlineData(2)] // crosses from three spawners
    [InlineData(3)] // lines from three spawners
    [InlineData(4)] // clusters from three spawners
    public void Wave_IsNotClearedWhileItsPatternStillSpawns(int pattern)
    {
        using Game game = Game.Play();
        EnemyManager em = Game.GM.EM;
        Game.GM.isPlay = true;
        // E_CreateEnemy is private, so it is found by reflection and started as a coroutine with
        // the row's pattern and fixed further arguments.
        MethodInfo start = typeof(EnemyManager).GetMethod("E_CreateEnemy", BindingFlags.Instance | BindingFlags.NonPublic);
        em.StartCoroutine((IEnumerator)start.Invoke(em, new object[] { pattern, 20, 2 }));
        // ToList copies the list first, because DestroyEnemy may change _enemys during the loop.
        foreach (EnemyColor enemy in em._enemys.ToList())
            em.DestroyEnemy(enemy, true);
        game.Run("wait 0.1");
        // With the pattern still spawning, an empty enemy list must not clear the wave: the wave
        // stays 1 and play goes on.
        Assert.Equal(1, Game.GM.wave);
        Assert.True(Game.GM.isPlay);
    }

    [Fact]
    public void Poison_LastsFiveSecondsOnAReusedEnemy_AndPoisonAgainRunsOneDamageLoop()
    {
        using Game game = Game.Play();
        // A pooled enemy is placed at y 600 and given a large hp, so poison ticks cannot kill it.
        EnemyColor enemy = Game.GM.pool_bundle.GetEnemy().GetComponent<EnemyColor>();
        enemy.transform.localPosition = new Vector3(0f, 600f, 0f);
        enemy.hp = 100000;
        enemy.Poison();
        game.Run("wait 0.75");
        // The damage from the first 0.75 s serves as the tick size for the comparison at the end.
        int tick = 100000 - enemy.hp;
        Assert.True(tick > 0);
        enemy.gameObject.SetActive(false); // back in the pool, then used again
        enemy.gameObject.SetActive(true);
        enemy.hp = 100000;
        enemy.Poison();
        float poisoned = 0f;
        // Steps frame by frame while the poison marker shows, capped at 10 s; on the reused enemy
        // it must still last about 5 s.
        for (; enemy._Poison.gameObject.activeSelf && poisoned < 10f; poisoned += Program.Frame)
            Host.Step(Program.Frame);
        Assert.InRange(poisoned, 4.9f, 5.2f);
        int hp = enemy.hp; // poisoned again before the last loop's next tick
        enemy.Poison();
        game.Run("wait 1.1");
        // Poisoning again must not add a second damage loop: over 1.1 s the hp drops by exactly
        // two ticks.
        Assert.Equal(2 * tick, hp - enemy.hp);
    }

    [Fact]
    public void BossWave_WarnsThenSpawnsBossWith50TimesWaveHp()
    {
        using Game game = Game.Play(Shared.Wave_Lv(), 10);
        // A boss wave shows the warning effect instead of an enemy counter.
        Assert.DoesNotContain("enemyCount_label", game.Run("GameManager.GameStart"));
        Assert.True(Game.GM._uiRoot.bossEffect.activeSelf);
        game.Run("wait 2.5");
        // Boss hp is 50 times wave 10's enemy hp: 80 × 1.1 = 88, then 88 × 50 = 4,400.
        Assert.Equal(88 * 50, Game.GM.EM.BossMaxHp);
        Assert.True(Game.GM.EM._enemys[0].isBoss);
    }

    [Theory]
    [InlineData(BC.red, 7, 0, BC.black, 88, 6.97f)]    // base - 3 + 3 a level; cooldown - 0.01 every two levels
    [InlineData(BC.red, 5, 10, BC.black, 90, 6.98f)]   // socket 10: +10% of 82, truncated
    [InlineData(BC.yellow, 1, 0, BC.black, 20, 0.99f)] // yellow takes 0.01 more off
    [InlineData(BC.green, 4, 0, BC.black, 56, 3.98f)]
    [InlineData(BC.blue, 3, 0, BC.black, 36, 3.99f)]
    [InlineData(BC.red, 5, 0, BC.red, 37, 10f)]        // nerfed: 60 - 3 a level off, cooldown 10
    [InlineData(BC.yellow, 3, 0, BC.yellow, 15, 10f)]  // 10 - level off
    [InlineData(BC.green, 4, 0, BC.green, 28, 10f)]    // 40 - 3 a level off
    [InlineData(BC.blue, 3, 0, BC.blue, 15, 10f)]      // 30 - 3 a level off
    [InlineData(BC.yellow, 1, 0, BC.red, 10, 0.99f)]   // red's nerf taken off yellow, floor 10; cooldown kept
    public void Colour_DamageAndCooldownFollowLevelSocketAndNerf(BC color, int level, int socket, BC nerf, int damage, float cool)
    {
        using Game game = Game.Play();
        // The level is set through the property named after the colour, for example red_lv.
        typeof(PlayerManager).GetProperty(color + "_lv").SetValue(PM, level);
        Game.GM.SL.SorketeUpgrade(color, socket);
        // Red is nerfed before the row's colour, so every row ends with the row's own nerf as the
        // last one set.
        Game.GM.Battle_Action.NerfColor(BC.red);
        Game.GM.Battle_Action.NerfColor(nerf); // black switches the nerf off
        // ViewUpgrade refreshes the panel, so its labels can be compared with the computed values.
        string screen = game.Run("ButtonAction.ViewUpgrade");
        Assert.Equal(damage, Game.GM.Battle_Action.GetDamage(color, 0));
        // The cooldown is compared to four decimals, while the label shows only one.
        Assert.Equal(cool, Game.GM.Battle_Action.ColorCoolTime(color), 4);
        Assert.Contains($"{color}/powerLabel: {damage}", screen);
        Assert.Contains($"{color}/timeLabel: {cool:F1}", screen);
    }

    [Theory]
    [InlineData(BC.red, BC.green, 1, 4f)]    // neighbours on the wheel: 2 s on, clamped to 2..4
    [InlineData(BC.blue, BC.yellow, 1, 4f)]
    [InlineData(BC.red, BC.yellow, 3, 6f)]   // 4 s on, clamped to 4..6
    [InlineData(BC.green, BC.blue, 3, 6f)]
    [InlineData(BC.blue, BC.red, 5, 8f)]     // opposites: 6 s on, clamped to 6..8
    [InlineData(BC.yellow, BC.green, 5, 8f)]
    [InlineData(BC.red, BC.red, 0, 7f)]      // same colour: no grade, no coloured line; the plain average, but nothing spawns
    public void Line_PairSetsGradeAndInterval(BC left, BC right, int grade, float interval)
    {
        using Game game = Game.Play(Shared.PlayerNode(), $"0|{left}|10|1|{right}|10");
        game.Run("wait 1.5");
        // The line between slots 0 and 1 is found through its two closed slots.
        Color_LineCreate line = PM.ColorLineList.Single(l => l.ClosePlayerSlot.Contains(PM.myPlayerSlots[0]) && l.ClosePlayerSlot.Contains(PM.myPlayerSlots[1]));
        // The grade depends on the pair of colours, for example red with yellow gives 3 and red
        // with red gives 0.
        Assert.Equal(grade, line.DoubleDamageSetting(line.ClosePlayerSlot));
        Assert.Equal(grade != 0, line.LineUpSprite.gameObject.activeSelf);
        Assert.True(line.m_ColorGrade.gameObject.activeSelf);
        Assert.Equal(grade.ToString(), line.m_ColorGrade.grade_label.text);
        game.Run("GameManager.GameStart", "wait 4");
        Assert.False(line.m_ColorGrade.gameObject.activeSelf);
        // After 4 s of play the spawn interval is checked to three decimals: grade 1 lines fire
        // every 4 s, grade 5 every 8 s.
        Assert.Equal(interval, line.CreateTime, 3);
    }

    [Theory]
    [InlineData("", 4700, 3, 300)]        // bought twice: 100 then 200, price up 100 each
    [InlineData("money", 99, 1, 100)]     // refused: price above money
    [InlineData("units", 5000, 1, 100)]   // refused: no live unit
    [InlineData("play", 5000, 1, 100)]    // refused: a wave runs
    public void Upgrade_ChargesAndRaisesPriceOrRefuses(string refusal, int money, int level, int price)
    {
        using Game game = Game.Play();
        // Each refusal is set up before the two presses: 99 is below the first price of 100,
        // GameOver leaves no live unit, and GameStart puts a wave in play.
        if (refusal == "money")
            Game.GM.money = 99;
        if (refusal == "units")
            PM.GameOver();
        if (refusal == "play")
            game.Run("GameManager.GameStart");
        // The coin scale is switched off first, so its state afterwards shows whether a refusal
        // happened.
        Game.GM._uiRoot._coinScale.enabled = false;
        // Two presses; when both succeed, money is 5,000 − 100 − 200 = 4,700, red reaches level 3
        // and the next price is 300.
        string screen = game.Run("ButtonAction.ColorUpgrade red", "ButtonAction.ColorUpgrade red");
        Assert.Equal(money, Game.GM.money);
        Assert.Equal(level, PM.red_lv);
        Assert.Contains($"red/Lv: Lv.{level}", screen);
        Assert.Contains($"red/needCoin: {price}", screen);
        Assert.Equal(refusal != "", Game.GM._uiRoot._coinScale.enabled);
    }

    [Theory]
    [InlineData(1, 150)]  // levels 1..10: 100 + 5 x 10
    [InlineData(11, 30)]
    [InlineData(21, 50)]
    [InlineData(51, 100)]
    public void UpgradePack_PriceFollowsLevelBand(int level, int price)
    {
        using Game game = Game.Play(Shared.Red_Lv(), level);
        ColorUpgrade_Button red = Game.GM._uiRoot.upgrateBtn[0];
        // Sets the red button's price from its level band and saves it under the button name
        // followed by Price; level 1 gives 150.
        red.UpgradePackBuyPriceUp();
        Assert.Equal(price, red._buyPrice);
        Assert.Equal(price, ObscuredPrefs.GetInt(red.gameObject.name + "Price"));
    }

    [Fact]
    public void UnitCost_Is200TimesLiveUnitsPlusOne_ChangeAlways500()
    {
        using Game game = Game.Play();
        // Four live units: 200 × (4 + 1) = 1,000; with none, 200 × 1 = 200, while a change stays
        // 500 both times.
        Assert.Equal(1000, PM.GetCreateNeedMoney());
        Assert.Equal(500, PM.GetChangeNeedMoney());
        PM.GameOver();
        Assert.Equal(200, PM.GetCreateNeedMoney());
        Assert.Equal(500, PM.GetChangeNeedMoney());
    }

    [Fact]
    public void Touch_RefusedShortOfMoney_AndDoesNothingWithTouchOffOrDuringAWave()
    {
        using Game game = Game.Play(Shared.Prive(), 100, Shared.PlayerNode(), "0|red|10");
        // The last screen line is the board, and each later screen must end with it unchanged.
        string board = game.Run().Split('\n').Last();
        // Creating at slot 5 costs 200 × 2 = 400, more than the 100 held, so the create button is
        // blinded and money stays.
        string screen = game.Run("tap slot5", "tap red", "tap CreateObj");
        Assert.True(Game.GM.touchEvent.colorGrid.CreateBlind.activeSelf);
        Assert.Contains("prive_label: 100", screen);
        Assert.EndsWith(board, screen);
        // With the explain panel open, taps and drags bring up no colour grid and leave the board
        // as it was.
        screen = game.Run("tap slot5", "UI_root.ExplainOpen", "tap slot5", "drag slot0 slot5");
        Assert.DoesNotContain("ColorGrid/", screen);
        Assert.EndsWith(board, screen);
        // During a wave, touch does nothing either.
        screen = game.Run("UI_root.ExplainClose", "wait 1", "GameManager.GameStart", "tap slot5", "drag slot0 slot5");
        Assert.DoesNotContain("ColorGrid/", screen);
        Assert.EndsWith(board, screen);
    }

    [Fact]
    public void Save_WritesLiveUnitsAsNodeColourHp_AndRestartLoadsThem()
    {
        using Game game = Game.Play();
        // Hp 0.4 is written as 1 and 7.6 as 7, and the dead slot 3 is left out of the save.
        PM.myPlayers[0].hp = 0.4f;
        PM.myPlayers[1].hp = 7.6f;
        PM.myPlayerSlots[3].DeadPlayer();
        game.Run("ButtonAction.GameHome", "wait 1");
        Assert.Equal("0|red|1|1|yellow|7|2|green|10", ObscuredPrefs.GetString(Shared.PlayerNode()));
        game.Restart();
        game.ToPlayScreen();
        // After the restart, the same units come back with the saved hp values.
        Assert.Equal(new[] { "red1", "yellow7", "green10" }, PM.myPlayers.Where(p => p.isLive).Select(p => p.myColor + "" + p.hp));
        Assert.False(PM.myPlayers[3].isLive);
    }

    [Fact]
    public void PrevLoad_BringsBackTheWaveStart_OnceCheckpointed()
    {
        using Game game = Game.Play();
        // After the upgrade, money is 4,900 and red is level 2 when the wave starts, and that
        // state becomes the checkpoint.
        game.Run("ButtonAction.ColorUpgrade red", "GameManager.GameStart", "wait 1");
        // These changes come after the wave start, so ReStart must undo them.
        Game.GM.wave = 4;
        Game.GM.money = 7;
        PM.red_lv = 9;
        PM.myPlayerSlots[3].DeadPlayer();
        // ReStart brings back wave 1, money 4,900, red level 2 and four live units.
        string screen = game.Run("GameManager.ReStart", "wait 1");
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 1", screen);
        Assert.Equal(4900, Game.GM.money);
        Assert.Equal(2, PM.red_lv);
        Assert.Equal(4, PM.LivePlayer());
        // A restored checkpoint is not replaced by the next wave's start.
        game.Run("ButtonAction.ColorUpgrade red", "GameManager.GameStart", "wait 1", "GameManager.ReStart");
        // Money and level return to 4,900 and 2 again, so the second wave start did not move the
        // checkpoint.
        Assert.Equal(4900, Game.GM.money);
        Assert.Equal(2, PM.red_lv);
    }

    [Theory]
    [InlineData(0, 7, "", 7, 3000, 4)]         // saved wave and money
    [InlineData(0, 1, "0|red|10", 1, 3000, 4)] // wave 1 with saved units keeps the money
    [InlineData(0, 1, "", 1, 5000, 4)]         // wave 1 without units starts at 5000
    [InlineData(1, 7, "", 1, 5000, 1)]         // a game-over flag resets once
    public void ReStartLoad_RestoresSaveOrResetsAfterGameOver(int gameOver, int wave, string units, int toWave, int toMoney, int toRed)
    {
        // Seeds wave, money 3,000, red level 4 and the game-over flag, adding units only when the
        // row has some.
        object[] save = { Shared.Wave_Lv(), wave, Shared.Prive(), 3000, Shared.Red_Lv(), 4, Shared.GameOverAc(), gameOver };
        using Game game = Game.Play(units == "" ? save : save.Concat(new object[] { Shared.PlayerNode(), units }).ToArray());
        // All three are compared at once; the fourth row's flag resets to wave 1, money 5,000 and
        // red level 1.
        Assert.Equal((toWave, toMoney, toRed), (Game.GM.wave, Game.GM.money, PM.red_lv));
        // In every row the game-over flag is cleared once the save is loaded.
        Assert.False(ObscuredPrefs.GetBool(Shared.GameOverAc()));
    }

    [Fact]
    public void EnemyPool_IsARingThatSkipsABoss()
    {
        using Game game = Game.Play();
        T_GameManager pools = Game.GM.pool_bundle;
        // The first enemy taken starts the ring.
        GameObject first = pools.GetEnemy();
        T_ObjPool pool = T_ObjPoolManager.Instance.GetPool(Shared.Enemy());
        EnemyColor[] ring = pool.GetComponentsInChildren<EnemyColor>(true);
        // The pool holds exactly poolNum enemies, counting inactive ones.
        Assert.Equal(pool.poolNum, ring.Length);
        // Taking poolNum − 1 more wraps around, so the next take returns the first again.
        for (int i = 1; i < pool.poolNum; i++)
            pools.GetEnemy();
        Assert.Same(first, pools.GetEnemy());
        // A boss in the next place is skipped: ring[1] is a boss, so ring[2] is returned.
        ring[1].isBoss = true;
        Assert.Same(ring[2].gameObject, pools.GetEnemy());
        // With activeCount at the last index and a boss there, the next take skips it and returns
        // the first.
        pool.activeCount = pool.poolNum - 1;
        ring[pool.poolNum - 1].isBoss = true;
        Assert.Same(first, pools.GetEnemy());
    }

    [Theory]
    [InlineData(BC.none, 255, 255, 255, "hackcell_btn_bunker_in_off", 18, 18)]
    [InlineData(BC.red, 255, 0, 92, "icon_fire", 52, 78)]
    [InlineData(BC.yellow, 255, 179, 0, "icon_lighting", 54, 74)]
    [InlineData(BC.green, 0, 116, 194, "icon_water2", 52, 86)]
    [InlineData(BC.blue, 17, 142, 17, "icon_wind", 70, 80)]
    [InlineData(BC.purple, 0, 0, 0, "unit_purple", 0, 0)] // not in the colour, size or name tables
    public void Shared_ColourTables(BC color, int r, int g, int b, string sprite, int width, int height)
    {
        // Colour names parse back to their colour from red to blue, and purple falls back to none.
        Assert.Equal(color <= BC.blue ? color : BC.none, Shared.GetStringColor(color.ToString()));
        Color c = Shared.GetColor(color);
        // The channels are scaled to 0..255 and rounded before comparing with the table, and alpha
        // must be 1.
        Assert.Equal((r, g, b, 1f), ((int)System.Math.Round(c.r * 255), (int)System.Math.Round(c.g * 255), (int)System.Math.Round(c.b * 255), c.a));
        Assert.Equal(sprite, Shared.GetColorSpriteName(color));
        Assert.Equal(new Vector2(width, height), Shared.GetColorSpriteSize(color));
    }

    [Theory]
    [InlineData(BC.red, BC.red, "hackcell_img_unit_fire_fire")]
    [InlineData(BC.yellow, BC.yellow, "hackcell_img_unit_thunderthunder")]
    [InlineData(BC.green, BC.green, "hackcell_img_unit_poison_poison")]
    [InlineData(BC.blue, BC.blue, "hackcell_img_unit_ice_ice")]
    [InlineData(BC.red, BC.yellow, "fire_thunder")]
    [InlineData(BC.green, BC.red, "fire_water")]
    [InlineData(BC.blue, BC.red, "fire_wind")]
    [InlineData(BC.yellow, BC.green, "water_thunder")]
    [InlineData(BC.yellow, BC.blue, "wind_thunder")]
    [InlineData(BC.blue, BC.green, "wind_water")]
    [InlineData(BC.none, BC.red, "")]
    public void Shared_DoubleColourSpriteIsTheSameInEitherOrder(BC first, BC second, string sprite)
    {
        // Each pair is asked in both orders and must give the same sprite; a pair that includes
        // none gives the empty name.
        Assert.Equal(sprite, Shared.GetDoubleColorSpriteName(new[] { first, second }));
        Assert.Equal(sprite, Shared.GetDoubleColorSpriteName(new[] { second, first }));
    }

    [Fact]
    public void CommaPrice_GroupsThousands()
    {
        // The invariant culture makes the group separator a comma whatever culture the machine
        // uses.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Assert.Equal("12,345", GameManager.getCommaPrice(12345));
        Assert.Equal("0", GameManager.getCommaPrice(0));
    }
}
