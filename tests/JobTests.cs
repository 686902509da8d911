using UnityEngine;
using Xunit;

/// <summary>One short test a job of JOBS.md, through the scenes as the example builds them.</summary>
public class JobTests
{
    [Fact]
    public void Start_OpensTitleWithBestOfNewSave()
    {
        using Game game = new Game();
        string screen = game.Run("MainGame.GameStart", "wait 1");
        Assert.Contains("bestScore: [FF004FFF]BEST[-] [ACACACFF]1[-]", screen);
    }

    [Fact]
    public void PlayWave_ClearsFirstWave()
    {
        using Game game = new Game();
        game.ToPlayScreen();
        string screen = game.Run("GameManager.GameStart", "wait 90");
        Assert.Contains("wave_label: [FFB300FF]WAVE[-] 2", screen);
        Assert.Contains("prive_label: 5,200", screen);
    }
}
