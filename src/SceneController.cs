/*
 * Switches scenes by unloading the active one and releasing unused assets, then loading the target
 * in single mode and making it the active scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static IEnumerator SwitchScene(MonoBehaviour obj, string sceneName)
    {
        SceneManager.UnloadScene(SceneManager.GetActiveScene().buildIndex);
        Resources.UnloadUnusedAssets();
        // The load runs as a coroutine started on the caller, and this coroutine waits for it.
        yield return obj.StartCoroutine(LoadSceneAndSetActive(sceneName));
    }

    private static IEnumerator LoadSceneAndSetActive(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        // The last scene in the list is the one just loaded.
        Scene newlyLoadedScene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        SceneManager.SetActiveScene(newlyLoadedScene);
    }

}
