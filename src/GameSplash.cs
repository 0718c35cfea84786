/*
 * Loads the home scene in the background while an optional full-screen movie plays, and lets it
 * activate once loading reaches 0.9, where Unity holds a load whose activation is off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameSplash : MonoBehaviour 
{
	public string videoName;

	void Start () 
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync(Constant.HomeScreen);
		operation.allowSceneActivation = false;
		if (videoName != null) {
			Handheld.PlayFullScreenMovie (videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		StartCoroutine (showSplash (operation));
	}

	IEnumerator showSplash(AsyncOperation operation){
		while (operation.progress < 0.9f) {
			yield return null;
		}
		operation.allowSceneActivation = true;
	}
}
