/*
 * Keeps a static score shared across scenes. Each correct tap adds points scaled by how soon it
 * follows the previous tap, and Reset clears only the total.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreManager
{
    private static int currentScore = 0;

    private static readonly float multiplierLvl1 = 2f;
    private static readonly float multiplierLvl2 = 3.5f;
    private static readonly float multiplierLvl3 = 5f;
    private static readonly float bonusMultiplier = 10f;

    private static float lastClickedTime = 0f;

    public static void Score(int number, float timeClicked, bool isBonus)
    {
        var multiplier = GetMultiplier(timeClicked, isBonus);
        // Example: tile 47 tapped 0.5 s after the last tap gives 47 + 7 × 4 × 2 = 103. Numbers
        // below 10 add only themselves, and the bonus 111 gives 111 + 1 × 11 × 10 = 221. Casting
        // to int truncates, so 13 at ×3.5 gives 23.
        var toAdd = number + (number % 10) * Mathf.Floor(number / 10) * multiplier;

        AddScore((int)toAdd);

        lastClickedTime = timeClicked;
    }

    private static float GetMultiplier(float timeClicked, bool isBonus)
    {
        if(isBonus)
            return bonusMultiplier;

        var timeElapsedBetweenClicks = timeClicked - lastClickedTime;
        // Faster taps earn more: under 0.2 s gives ×5, under 0.4 s ×3.5, under 0.7 s ×2, and
        // anything slower ×1.
        if (timeElapsedBetweenClicks < .2f)
            return multiplierLvl3;
        if (timeElapsedBetweenClicks < .4f)
            return multiplierLvl2;
        if (timeElapsedBetweenClicks < .7f)
            return multiplierLvl1;
        return 1;
    }

    private static void AddScore(int toAdd)
    {
        currentScore += toAdd;
    }

    public static int GetScore()
    {
        return currentScore;
    }

    public static void Reset()
    {
        currentScore = 0;
    }
}
