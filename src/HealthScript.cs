/*
 * Tracks hit points for player and enemy cars. Damage lowers currentHealth and shows smoke at low
 * health; below zero, HideCar slows time and swaps in the wrecked model. Enemies are then
 * disabled, counted off Constant.EnemyTaskLevelBase and destroyed, while the player car stays so
 * that a rewarded video can revive it through reSpawnPlayerCar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class HealthScript : MonoBehaviour
{
	public float startingHealth ;
	public float currentHealth ;
	public GameObject destroyedObjects;
	public GameObject NotDestroyedObjects;
	public GameObject HealthBar;
	public GameObject SmokeParticle;
	public GameObject Wheel;
	private GamePlayHud Menu;
	public GameObject BackCameraObject;
	private bool isBackCameraOn;
	private Vector3 scale;
	private bool tutorial;
	public GameObject Arrow1;
	void Start()
	{
		currentHealth = startingHealth;
		if (SceneManager.GetActiveScene ().name.Equals (Constant.GameplayScreen))
			Menu = FindObjectOfType<GamePlayHud> ();
		tutorial = PlayerPrefs.GetInt("SELECTED_LEVEL", 0) == 0;
	}

	public void Damage( float damage )
	{
		currentHealth -= damage ;
		if (gameObject.tag == "Enemy")
		{
			// In the tutorial, at enemy task count 3, any hit kills the enemy outright.
			if (tutorial && Constant.EnemyTaskLevelBase == 3){
				currentHealth = -1f;
				Arrow1.SetActive (false);
			}
			scale = HealthBar.transform.localScale;
			// The bar shrinks along z by the health ratio, for example 40 of 100 gives 0.4.
			scale.z = currentHealth / startingHealth;
			HealthBar.transform.localScale = scale;
			// Health must drop below zero, not just to it; the enabled check stops a later hit
			// from counting the kill twice, since the script disables itself here.
			if (currentHealth < 0.0f  && gameObject.GetComponent<HealthScript>().enabled ) {
					Constant.EnemyTaskLevelBase--;
					HealthBar.SetActive (false);
					gameObject.GetComponent<RCC_CarControllerV3> ().enabled = false;
					gameObject.GetComponent<RCC_AICarController> ().enabled = false;
					gameObject.GetComponent<EnemyDamage> ().enabled = false;
					gameObject.GetComponent<HealthScript> ().enabled = false;
					Wheel.SetActive (false);
					StartCoroutine (HideCar ());
				} else if (currentHealth / startingHealth <= 0.5f) {
					SmokeParticle.SetActive (true);
				}
		}
		if (gameObject.tag == "Player") {
			if (Application.loadedLevelName == Constant.GameplayScreen) {
				Menu.UpdateHeealth(currentHealth / startingHealth);
			}

			if (currentHealth < 0f) {
				if (Application.loadedLevelName == Constant.GameplayScreen) {
					Menu.ShowFailedDialog ();
				}
				StartCoroutine(HideCar());
			} else if (currentHealth / startingHealth <= 0.4f) {
				SmokeParticle.SetActive(true);
			}
		}
	}

	IEnumerator SlowTimescale() {
		Time.timeScale = 0.5f;		
		// WaitForSeconds counts scaled time, so at half speed these two seconds last four real
		// seconds.
		yield return new WaitForSeconds (2f);
		Time.timeScale = 1f;
	}

	IEnumerator HideCar()
	{
		if (currentHealth < 0.0f )
		{
			StartCoroutine(SlowTimescale());
			currentHealth = 0.0f;
			NotDestroyedObjects.SetActive (false);
			yield return new WaitForSeconds(0.3f);
			destroyedObjects.SetActive(true);
		}
		yield return new WaitForSeconds(3);
		if (Application.loadedLevelName == Constant.HomeScreen || gameObject.CompareTag("Enemy"))
		{
			Destroy(gameObject);
			Resources.UnloadUnusedAssets ();
		}
	}

	public void OnBackCamera()
	{
		if (!isBackCameraOn) {
			BackCameraObject.SetActive (true);
			FindObjectOfType<GamePlayHud> ().Map.SetActive (false);
			isBackCameraOn = true;
		} else {
			BackCameraObject.SetActive (false);
			FindObjectOfType<GamePlayHud> ().Map.SetActive (true);
			isBackCameraOn = false;
		}
	}

	public void reSpawnPlayerCar(){
		currentHealth = startingHealth / 2f;
		Menu.UpdateHeealth(currentHealth / startingHealth);
		NotDestroyedObjects.SetActive (true);
		destroyedObjects.SetActive (false);
		SmokeParticle.SetActive(false);
		transform.rotation = Quaternion.identity;
		// Sets the car upright and lifts it 3 units.
		transform.position = new Vector3 (transform.position.x, transform.position.y + 3f, transform.position.z);
	}

	public void UpdateHealth()
	{
		// Heals by 30% of current health, not of the maximum, and is capped at startingHealth: 50
		// of 100 becomes 65.
		currentHealth += currentHealth * 0.3f;
		if (currentHealth >= startingHealth) {
			currentHealth = startingHealth;
		}
		Menu.UpdateHeealth(currentHealth / startingHealth);
	}
}
