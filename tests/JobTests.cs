using UnityEngine;
using Xunit;

/// <summary>The start; the tests of the other areas stand beside it, one file by area.</summary>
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
