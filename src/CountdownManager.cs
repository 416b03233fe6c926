/*
 * Shows 3, 2, 1 in half-second steps, then sets the shared game state to Ingame and hides itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CountdownManager : MonoBehaviour
{
    public Text count;
    bool isActive = false;

    public void Start()
    {
        // The guard is needed because ChronoManager calls Start on every Countdown frame.
        if (!isActive)
        {
            StartCoroutine("Count");
        }
    }

    IEnumerator Count()
    {
        isActive = true;
        for (var i = 3; i > 0; i--) //3, 2, 1
        {
            count.text = i + "";
            yield return new WaitForSeconds(0.5f) ;
        }
        ChronoManager.currentState = GameState.Ingame;
        gameObject.SetActive(false);
        isActive = false;
    }
}
