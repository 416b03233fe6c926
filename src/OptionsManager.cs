/*
 * Shows and toggles the sfx and vibration settings kept in PlayerPrefs, which ChronoManager reads
 * to decide on the tap sound and the loss vibration.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour
{
    public Text vibrationText;
    public Text sfxText;    

    // Use this for initialization
    void Start()
    {
        // Only a stored 1 counts as on; a missing key reads as -1 and shows Off.
        if (PlayerPrefs.GetInt("sfx", -1) == 1)
            sfxText.text = "On";
        else
            sfxText.text = "Off";

        if (PlayerPrefs.GetInt("vibrations", -1) == 1)
            vibrationText.text = "On";
        else
            vibrationText.text = "Off";
    }

    public void ToggleSFX()
    {
        // From off or unset the toggle writes 1; from on it writes 0.
        if (PlayerPrefs.GetInt("sfx", -1) == 1)
        {
            PlayerPrefs.SetInt("sfx", 0);
            sfxText.text = "Off";
        }
        else
        {
            PlayerPrefs.SetInt("sfx", 1);
            sfxText.text = "On";
        }
    }

    public void ToggleVibrations()
    {
        if (PlayerPrefs.GetInt("vibrations", -1) == 1)
        {
            PlayerPrefs.SetInt("vibrations", 0);
            vibrationText.text = "Off";
        }
        else
        {
            PlayerPrefs.SetInt("vibrations", 1);
            vibrationText.text = "On";
        }
    }

}
