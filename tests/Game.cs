using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the example does, on a fresh save in a file of its own, and resets the
/// engine stand-in's shared world when the test ends.
/// </summary>
public class Game : IDisposable
{
    public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    public Game()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", PrefsFile);
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(0);
        Host.Step(Program.Frame);
    }

    public static GameManager GM => Singleton<GameManager>.Instance;

    /// <summary>Runs commands as typed into the example, and returns the screen after the last.</summary>
    public string Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
        return Program.Screen();
    }

    /// <summary>From the start to the play screen of a new save, the how-to-play panel closed.</summary>
    public string ToPlayScreen()
    {
        return Run("MainGame.GameStart", "wait 1", "MainWindows.GridStart", "wait 1", "UI_root.HowToPlay_Close");
    }

    /// <summary>A game on a new save that holds the given keys and values (int or string), taken to the play screen.</summary>
    public static Game Play(params object[] save)
    {
        Game game = new Game();
        for (int i = 0; i < save.Length; i += 2)
        {
            if (save[i + 1] is string text)
                ObscuredPrefs.SetString((string)save[i], text);
            else
                ObscuredPrefs.SetInt((string)save[i], (int)save[i + 1]);
        }
        game.ToPlayScreen();
        return game;
    }

    /// <summary>Quits and starts the program again on the same save.</summary>
    public void Restart()
    {
        Host.Reset();
        Host.LoadScene(0);
        Host.Step(Program.Frame);
    }

    public void Dispose()
    {
        UnityEngine.Purchasing.StandInStore.PurchasesPaid = false;
        Host.Reset();
        File.Delete(PrefsFile);
    }
}
