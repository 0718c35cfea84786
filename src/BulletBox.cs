using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bullet box from GamePlayHud.BulletBoxes: the player's car reaching it refills the minigun.
/// </summary>
public class BulletBox : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		HealthScript car = other.GetComponentInParent<HealthScript> ();
		if (!car || !car.CompareTag ("Player"))
			return;
		GamePlayHud hud = FindObjectOfType<GamePlayHud> ();
		hud.bulletCounter = 20;
		hud.bulletCount.GetComponentInChildren<Text> (true).text = hud.bulletCounter + "/20";
		hud.BulletsEmptyButton.SetActive (false);
		hud.bulletBoxVisible = false;
		// In the tutorial, collecting the bullets is a task of its own and hands over the ammo UI.
		if (hud.isTutorial) {
			Constant.EnemyTaskLevelBase--;
			hud.bulletCount.SetActive (true);
			hud.BulletFireButton.SetActive (true);
		}
		gameObject.SetActive (false);
	}
}
