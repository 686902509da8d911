using UnityEngine;
using Xunit;

/// <summary>Job 1 of JOBS.md, the start; the other jobs' tests stand beside it by area.</summary>
public class JobTests
{
    [Fact]
    public void Start_OpensTitleWithBestOfNewSave()
    {
        using Game game = new Game();
        string screen = game.Run("MainGame.GameStart", "wait 1");
        Assert.Contains("bestScore: [FF004FFF]BEST[-] [ACACACFF]1[-]", screen);
    }
}
