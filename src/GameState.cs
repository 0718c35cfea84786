/*
 * Optionally wipes saved data, gives a fresh save level 1 and 1000 coins, then persists into the
 * home scene, which it loads a tenth of a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameState : MonoBehaviour
{
	public bool Cleardata;

	void Awake()
	{
		if (Cleardata) { 
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.Save ();
		}
			Constant.currentLevel = PlayerPrefs.GetInt (Constant.level);
			// GetInt returns 0 when no level is stored.
			if (Constant.currentLevel == 0) {
				PlayerPrefs.SetInt (Constant.level, 1);
				Constant.currentLevel = PlayerPrefs.GetInt (Constant.level);
				PlayerPrefs.SetInt (Constant.PlayerCoins, 1000);
			}
	}

	void Start() {
		StartCoroutine(LoadMenuScene());
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator LoadMenuScene(){
		yield return new WaitForSeconds (0.1f);
		Application.LoadLevel(Constant.HomeScreen);
	}
}
