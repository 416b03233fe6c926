using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share static state (PlayerPrefs, ScoreManager, ChronoManager.currentState).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player's session: a clean set of preferences, and what the game prints kept aside.
/// </summary>
public abstract class Session : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected Session()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string printed => output.ToString();

    /// <summary>
    /// A later start, after the tutorial was played: the splash leads to the main menu.
    /// </summary>
    protected static string StartAtMainMenu()
    {
        PlayerPrefs.SetInt("alreadyPlayed", 1);
        Game.Start();
        return Game.Run("wait 5.1");
    }
}
