/*
 * Toggles the error panel and sets the defeat panel to match, so both show or hide together.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ErrorManager : MonoBehaviour
{
    public GameObject errorPanel;
    public GameObject defeatPanel;

    public void TogglePanel()
    {
        errorPanel.SetActive(!errorPanel.activeSelf);
        defeatPanel.SetActive(errorPanel.activeSelf);
    }
}
