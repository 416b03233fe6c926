/*
 * Plays rounds through text commands. Number tiles are GameObjects named by their number, so the
 * helpers find them with GameObject.Find before tapping. The tests check scoring, the loss panels,
 * the single continue, pause and resume, the bonus tile, the effect of the options and the
 * background mask's colours.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Session
{
    /// <summary>
    /// Plays from the main menu into a round, past its countdown.
    /// </summary>
    private static void StartRound()
    {
        StartAtMainMenu();
        Game.Run("press Play");
        Game.Run("wait 1.6");
    }

    /// <summary>
    /// Runs frames until the number is shown, for two seconds at most.
    /// </summary>
    private static void WaitFor(int number)
    {
        // One hundred frames of 0.02 seconds give the two seconds the summary names.
        for (var frame = 0; GameObject.Find(number + "") == null; frame++)
        {
            Assert.True(frame < 100, number + " is not shown");
            Game.Run("wait 0.02");
        }
    }

    private static string TapWhenShown(int number)
    {
        WaitFor(number);
        return Game.Run("tap " + number);
    }

    /// <summary>
    /// Taps a later number than the next one, and lets the loss show.
    /// </summary>
    private static string TapWrong(int number)
    {
        WaitFor(number);
        Game.Run("tap " + number);
        // A tenth of a second after the tap, the loss panel is on screen.
        return Game.Run("wait 0.1");
    }

    [Fact]
    public void RoundCountsDownThenSpawnsAndScoresCorrectTaps()
    {
        StartAtMainMenu();
        Assert.Contains("Countdown: 3", Game.Run("press Play"));
        Assert.Contains("Countdown: 2", Game.Run("wait 0.6"));
        // The countdown takes 1.6 seconds in all, as StartRound waits.
        Game.Run("wait 1");
        TapWhenShown(1);
        // Score 3 is 1 + 2. With no tens, the speed multiplier adds nothing.
        Assert.Contains("Score: 3", TapWhenShown(2));
        Assert.Null(GameObject.Find("1"));
    }

    [Fact]
    public void WrongTapLosesAndSavesTheBestScore()
    {
        StartRound();
        TapWhenShown(1);
        var screen = TapWrong(3);
        Assert.Contains("New best score", screen);
        // Only tile 1 was tapped before 3 skipped over 2, so the score is 1. With the preferences
        // emptied, this is a new best.
        Assert.Contains("Score: 1", screen);
        Assert.Contains("[Continue]", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("bestScore"));
        Assert.Contains("[Replay] [Menu]", Game.Run("wait 2"));
    }

    [Fact]
    public void FullGridLosesAndAContinueLetsThePlayerTap()
    {
        StartRound();
        // Twelve seconds without a tap fill the grid.
        Assert.Contains("Game over", Game.Run("wait 12"));
        Assert.DoesNotContain("Game over", Game.Run("press Continue"));
        // Both tiles are already on the full grid, so no wait is needed before tapping.
        Game.Run("tap 1");
        Game.Run("tap 2");
        var screen = Game.Run("wait 0.3");
        Assert.DoesNotContain("Game over", screen);
        Assert.Contains("Score: 3", screen);
    }

    [Fact]
    public void TapLookupSkipsAHiddenTileThatShowedTheSameNumber()
    {
        StartAtMainMenu();
        Game.Run("press Play");
        var map = GameObject.Find("GameManager").GetComponent<MapManager>();
        // Fills the cells directly, with no timer, and then empties cell (6, 3).
        for (var number = 1; number <= 28; number++)
            map.Spawn(number);
        map.Destroy(6, 3);
        Game.Run("wait 0.2");
        // While the first cell's tile disappears, the last cell is the only hidden one.
        var name = map.map[0][0].name;
        // Destroys the tile at (0, 0) and spawns its number again. The new tile lands in the empty
        // cell (6, 3).
        map.Destroy(0, 0);
        map.Spawn(int.Parse(name));
        Game.Run("wait 0.2");
        // The old tile with the same name is still disappearing at (0, 0), so the lookup must skip
        // it.
        Assert.Equal(new Vector2(6, 3), map.GetPosition(name));
    }

    [Fact]
    public void ContinueOncePerRoundAndTheNextLossSavesItsBest()
    {
        PlayerPrefs.SetInt("bestScore", 5);
        StartRound();
        TapWhenShown(1);
        // A score of 1 is below the stored 5, so the panel shows the old best.
        Assert.Contains("BestScore: 5", TapWrong(3));
        Game.Run("press Continue");
        for (var number = 2; number <= 4; number++)
            TapWhenShown(number);
        // 1 + 2 + 3 + 4 makes 10. Tapping 6 skips 5.
        var screen = TapWrong(6);
        Assert.Contains("[Replay] [Menu]", screen);
        // The continue was used on the first loss, so it is not offered again.
        Assert.DoesNotContain("[Continue]", screen);
        Assert.Contains("New best score", screen);
        Assert.Equal(10, PlayerPrefs.GetInt("bestScore"));
    }

    [Fact]
    public void PauseStopsTheRoundAndResumeWaitsForTheNextCorrectTapWithoutUsingTheContinue()
    {
        StartRound();
        WaitFor(2);
        Assert.Contains("[Resume] [Retry] [Settings] [Menu]", Game.Run("press Pause"));
        // Pausing hides tile 1 even though it was shown.
        Assert.Null(GameObject.Find("1"));
        var time = Time.time;
        Game.Run("wait 1");
        // The paused game's clock does not move during the wait.
        Assert.Equal(time, Time.time);

        Game.Run("press Resume");
        Game.Run("tap 2");
        // Tile 2 is not the next number. A second later, 1 is shown again, 3 has not spawned, and
        // the score is still 0.
        Game.Run("wait 1");
        Assert.NotNull(GameObject.Find("1"));
        Assert.Null(GameObject.Find("3"));
        Assert.Equal(0, ScoreManager.GetScore());
        Game.Run("tap 1");

        // Sending the game to the background pauses it as the button does.
        Assert.Contains("[Resume]", Game.Run("background"));
        Game.Run("press Resume");
        TapWhenShown(2);
        // This loss still offers Continue, so neither pause used it up.
        Assert.Contains("[Continue]", TapWrong(4));
    }

    [Fact]
    public void PauseSettingsOpenOptions()
    {
        StartRound();
        Game.Run("press Pause");
        Assert.StartsWith("-- Options --", Game.Run("press Settings"));
    }

    [Fact]
    public void BonusTileScoresTenTimes()
    {
        StartRound();
        for (var number = 1; number < 111; number++)
            TapWhenShown(number);
        var before = ScoreManager.GetScore();
        TapWhenShown(111);
        // 111 has units 1 and tens 11 (111 divided by 10), and the bonus multiplier is 10. This
        // adds 111 + 110.
        Assert.Equal(before + 111 + 1 * 11 * 10, ScoreManager.GetScore());
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void SoundAndVibrationFollowTheOptions(int on)
    {
        PlayerPrefs.SetInt("sfx", on);
        PlayerPrefs.SetInt("vibrations", on);
        StartRound();
        TapWhenShown(1);
        Game.Run("wait 0.1");
        // The printed output is the console text that Session captures.
        Assert.Equal(on == 1, printed.Contains("(sound: bubble)"));
        TapWrong(3);
        Assert.Equal(on == 1, printed.Contains("(the phone vibrates)"));
    }

    [Fact]
    public void ErrorTogglesTheErrorPanelWithTheDefeatPanel()
    {
        StartRound();
        // Tapping 2 before 1 loses at once.
        TapWrong(2);
        var screen = Game.Run("press Error");
        Assert.Contains("[OK]", screen);
        Assert.Contains("Game over", screen);
        screen = Game.Run("press OK");
        Assert.DoesNotContain("[OK]", screen);
        Assert.DoesNotContain("Game over", screen);
    }

    [Fact]
    public void BackgroundHasItsColourAndFallsOffFromTheCentre()
    {
        StartAtMainMenu();
        var mask = GameObject.Find("Background").GetComponent<Image>().material.mainTexture;
        var centre = mask.GetPixel(540, 960);
        Assert.Equal(new[] { 44, 65, 78, 255 }, new[] { centre.r, centre.g, centre.b, centre.a }.Select(c => (int)System.Math.Round(c * 255)));
        // 540 pixels below the centre the mask is half transparent, to three places. At 900 pixels
        // below, it is fully clear.
        Assert.Equal(0.5f, mask.GetPixel(540, 960 + 540).a, 3);
        Assert.Equal(0f, mask.GetPixel(540, 960 + 900).a);
    }
}
