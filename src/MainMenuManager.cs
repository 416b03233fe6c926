/*
 * Handles menu navigation through SceneController, plus the back button. In the main menu a double
 * press of Escape quits; elsewhere on mobile a single press returns to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    private int exitCount = 0;

    public void GoToFacebookPage()
    {
        Application.OpenURL("fb://page/000000000000000");
    }

    /// <summary>
    /// Invoked 0.5 s after a first Escape press, so that press is forgotten.
    /// </summary>
    void disableDoubleClick()
    {
        exitCount = 0;
    }

    void Start()
    {
    }

    /// <summary>
    /// Resets the score and sets Init, so the game scene starts a fresh round.
    /// </summary>
    public void Play()
    {
        StartCoroutine(SceneController.SwitchScene(this, "Chrono"));
        ScoreManager.Reset();
        ChronoManager.currentState = GameState.Init;
    }

    public void ToCredits()
    {
        StartCoroutine(SceneController.SwitchScene(this, "Credits"));
    }

    public void ToOptions()
    {
        StartCoroutine(SceneController.SwitchScene(this, "Options"));
    }

    public void ToMainMenu()
    {
        StartCoroutine(SceneController.SwitchScene(this, "MainMenu"));
    }

    public void ToTuto()
    {
        StartCoroutine(SceneController.SwitchScene(this, "Tutorial"));
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            if (Input.GetKeyUp(KeyCode.Escape)) //Android back button
            {
                exitCount++;
                // Only the first press schedules the reset, so the window runs 0.5 s from that
                // press. Example: presses at 0.0 s and 0.3 s make exitCount 2 and quit; presses at
                // 0.0 s and 0.6 s do not.
                if (!IsInvoking("disableDoubleClick"))
                {
                    // Trying to exit this application
                    Invoke("disableDoubleClick", .5f);
                }
            }
            if (exitCount == 2)
            {
                CancelInvoke("disableDoubleClick");
                Application.Quit();
            }
        }
        else
        {
            // Outside the main menu the back button returns to it once, on its release.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    StartCoroutine(SceneController.SwitchScene(this, "MainMenu"));
                }
            }
        }
    }
}
