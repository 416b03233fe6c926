/*
 * Drives the game only through text commands given to Game.Run and checks the screen text it
 * returns. The tests cover the splash timing, the first-run tutorial, the main menu, and options
 * that persist across a restart. They also cover the back command, which can quit the game.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Session
{
    [Fact]
    public void SplashOpensTheTutorialFirstAndTheMainMenuLater()
    {
        Game.Start();
        // At 4.9 seconds the splash is still up. By 5.1 seconds the game has moved on.
        Assert.StartsWith("-- Splash --", Game.Run("wait 4.9"));
        // No alreadyPlayed key is set yet, so the splash leads to the tutorial.
        Assert.StartsWith("-- Tutorial --", Game.Run("wait 0.2"));
        // StartAtMainMenu sets alreadyPlayed and restarts, so the same splash now opens the main
        // menu.
        Assert.StartsWith("-- MainMenu --", StartAtMainMenu());
    }

    [Fact]
    public void TutorialTapsLeadToTheRound()
    {
        Game.Start();
        Game.Run("wait 5.1");
        Assert.Contains("targets: 1", Game.Run("wait 5.6"));
        Assert.Contains("targets: 2", Game.Run("tap 1"));
        Assert.Contains("targets: 3", Game.Run("tap 2"));
        Assert.Contains("tip3", Game.Run("tap 3"));
        Assert.StartsWith("-- Chrono --", Game.Run("wait 3.1"));
        // Finishing the tutorial saves a best score of 0 and marks it as played. Later starts
        // therefore skip it.
        Assert.Equal(0, PlayerPrefs.GetInt("bestScore", -1));
        Assert.True(PlayerPrefs.HasKey("alreadyPlayed"));
    }

    [Fact]
    public void MainMenuShowsTheBestScoreAndOpensOptionsAndCredits()
    {
        PlayerPrefs.SetInt("bestScore", 42);
        Assert.Contains("bestScore: 42", StartAtMainMenu());
        Assert.StartsWith("-- Options --", Game.Run("press Options"));
        Assert.StartsWith("-- MainMenu --", Game.Run("press Back"));
        Assert.StartsWith("-- Credits --", Game.Run("press Credits"));
        Assert.StartsWith("-- MainMenu --", Game.Run("press Back"));
    }

    [Fact]
    public void OptionsToggleSoundAndVibrationsAndKeepThem()
    {
        StartAtMainMenu();
        var screen = Game.Run("press Options");
        // Both options read Off because every session starts with deleted preferences.
        Assert.Contains("sfx: Off", screen);
        Assert.Contains("vibrations: Off", screen);
        Assert.Contains("sfx: On", Game.Run("press Sound"));
        Assert.Contains("vibrations: On", Game.Run("press Vibrations"));
        Assert.Contains("vibrations: Off", Game.Run("press Vibrations"));

        // The restart keeps preferences. Sound stays On, and vibrations, toggled twice, are back
        // to Off.
        StartAtMainMenu();
        screen = Game.Run("press Options");
        Assert.Contains("sfx: On", screen);
        Assert.Contains("vibrations: Off", screen);
    }

    [Fact]
    public void BackTwiceQuitsTheMainMenuAndReturnsToItElsewhere()
    {
        StartAtMainMenu();
        Game.Run("press Options");
        Assert.StartsWith("-- MainMenu --", Game.Run("back"));
        Game.Run("back");
        Assert.False(Host.quit);
        // The first back on the main menu does not quit. Only the second one does.
        Game.Run("back");
        Assert.True(Host.quit);
    }
}
