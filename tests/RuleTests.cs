/*
 * Calls the scoring and number-wrapping rules directly, without running any scene.
 */
using Xunit;

public class RuleTests
{
    [Theory]
    [InlineData(0.1f, false, 53)] // 23 + 3 * 2 * 5
    [InlineData(0.3f, false, 44)] // 23 + 3 * 2 * 3.5
    [InlineData(0.5f, false, 35)] // 23 + 3 * 2 * 2
    [InlineData(1f, false, 29)] // 23 + 3 * 2
    [InlineData(1f, true, 83)] // 23 + 3 * 2 * 10, however slow
    public void ScoreAddsUnitsTimesTensTimesTheMultiplier(float elapsed, bool isBonus, int expected)
    {
        // The first call sets a time of 100 for the elapsed gap to be measured from. Reset then
        // zeros the score, so only the second call counts.
        ScoreManager.Score(1, 100f, false);
        ScoreManager.Reset();
        ScoreManager.Score(23, 100f + elapsed, isBonus);
        Assert.Equal(expected, ScoreManager.GetScore());
    }

    [Theory]
    [InlineData(111, 111)]
    [InlineData(112, 1)]
    [InlineData(222, 111)]
    public void ShownNumbersWrapAfter111(int number, int shown)
    {
        // Numbers wrap every 111: 112 shows 1, and 222 shows 111.
        Assert.Equal(shown, NumberManager.GetShownNumber(number));
    }
}
