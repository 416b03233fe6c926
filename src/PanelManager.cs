/*
 * Button handlers for the game's panels: Replay restarts the round in place through the Init
 * state, and the others switch scenes.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PanelManager : MonoBehaviour
{
    public void Replay()
    {
        ChronoManager.currentState = GameState.Init;
        ScoreManager.Reset();
    }

    public void ToSettings()
    {
        StartCoroutine(SceneController.SwitchScene(this, "Options"));
    }

    public void ToExit()
    {
        StartCoroutine(SceneController.SwitchScene(this, "MainMenu"));
    }
}
