/*
 * Drives the rocket button. A click plays the launch sound, spawns the rocket one second later and
 * starts a cooldown in which the button's second child fills from 0 while the first child's
 * overlay fades out. Update re-enables the button once the fill passes 0.99.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LauncherMechanics_Handler : MonoBehaviour {

    public GameObject rocketSpawn_Point;
    public GameObject launcherButton;
    public GameObject rocket;
    public bool wasFired;
    public bool onceCall;
    public AudioSource fireRocket;

    void Update() {
        // wasFired and onceCall are set together on each click, so this reset runs once per
        // cooldown.
        if (wasFired && launcherButton.transform.GetChild(1).GetComponent<Image>().fillAmount > 0.99f && onceCall) {
            onceCall = false;
            wasFired = false;
            launcherButton.transform.GetChild(0).gameObject.SetActive(false);
            launcherButton.GetComponent<Image>().fillAmount = 1;
            launcherButton.GetComponent<Button>().interactable = true;
        }
    }

    IEnumerator FillFiller() {
        Color overlayColor = launcherButton.transform.GetChild(0).GetComponent<Image>().color;
        overlayColor.a = 1f;
        while (launcherButton.transform.GetChild(1).GetComponent<Image>().fillAmount < 1f)
        {
            // The fill rises 0.1 per second, so the cooldown lasts about ten seconds; the overlay
            // alpha drops 2 per second and is clear after half a second.
            launcherButton.transform.GetChild(1).GetComponent<Image>().fillAmount += 0.1f * Time.deltaTime;
            overlayColor.a -= 2f * Time.deltaTime;
            launcherButton.transform.GetChild(0).GetComponent<Image>().color = overlayColor;
            yield return null;
        }
    }

    public void rocketLauncher_Clicked() {
        wasFired = true;
        onceCall = true;
        launcherButton.transform.GetChild(1).GetComponent<Image>().fillAmount = 0;
        StartCoroutine(FillFiller());
        launcherButton.transform.GetChild(0).gameObject.SetActive(true);
        launcherButton.GetComponent<Button>().interactable = false;
                StartCoroutine(delayedRocketFire());
    }

    IEnumerator delayedRocketFire() {
        fireRocket.Play ();
        yield return new WaitForSeconds(1f);
        Instantiate(rocket, rocketSpawn_Point.transform.position, rocket.transform.rotation);
    }
}
