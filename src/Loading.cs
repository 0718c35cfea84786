/*
 * Loads the scene named in Constant.CurrentScene asynchronously when this object is enabled, but
 * only if the static tutorialFinished flag is set, as MainMenuScript.loadGameplayScene does before
 * showing the loading screen. The flag is then cleared so that later enables don't load again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    [HideInInspector]
public static bool tutorialFinished = false;
    private float timeSinceStarted;

    void OnEnable()
    {
        if (tutorialFinished)
        {
            timeSinceStarted = Time.realtimeSinceStartup;

            StartCoroutine(LevelCoroutine(Constant.CurrentScene));

            Resources.UnloadUnusedAssets();

            tutorialFinished = false;
        }
    }

    IEnumerator LevelCoroutine(string levelName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = true;
        while (!async.isDone && Time.realtimeSinceStartup - timeSinceStarted > 3f)
        {
            yield return null;
        }
    }
}
