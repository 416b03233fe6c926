/*
 * Holds per-tile state and animation: the tile's cell, number and shown flag, plus its appear and
 * disappear animations. GetShownNumber wraps any count onto 1 to 111.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NumberManager : MonoBehaviour
{
    public bool isBonus = false;
    public int x;
    public int y;

    public int number;

    public bool isShown = false;

    private Animator anim;

    private void Awake()
    {
        anim = gameObject.GetComponentInChildren<Animator>();
    }

    public void Appear()
    {
        anim.Play("Appear");
    }

    public void Disappear(GameObject obj)
    {
        anim.SetTrigger("Disappear");
        StartCoroutine(Hide(obj));
    }

    public static int GetShownNumber(int number)
    {
        // Example: 111 gives 111, 112 gives 1, and 222 gives 111.
        var result = number % 111;
        if (result == 0)
            return 111;
        return result;
    }

    IEnumerator Hide(GameObject obj)
    {
        // The text clears at once; the tile hides after 0.175 s, when isShown turns false.
        obj.GetComponent<TextMesh>().text = string.Empty;
        yield return new WaitForSeconds(0.175f);
        isShown = false;
        obj.SetActive(false);
    }

}
