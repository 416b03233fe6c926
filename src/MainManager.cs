/*
 * Shows the stored best score, which is 0 when none has been saved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainManager : MonoBehaviour
{
    public Text bestScore;

    void Start()
    {
        bestScore.text = PlayerPrefs.GetInt("bestScore") + "";
    }
}
