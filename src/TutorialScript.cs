/*
 * Drives tutorial steps: it shows objective messages in a HUD dialog with a typewriter effect,
 * hides the map while a message is up, and moves the player car to preset spots. OnEnable caches
 * the dialog, its text and button, the map and a bullet box from the scene's GamePlayHud, plus the
 * car tagged Player. Every other method needs those references, so OnEnable must run first.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour
{
    [HideInInspector]
    public Transform PlayerCar;

    [HideInInspector]
    public GameObject Map;

    [HideInInspector]
    public GameObject ObjectiveDialog;

    [HideInInspector]
    public GameObject BulletSpawnPos;

    [HideInInspector]
    public GameObject OkButton;

    [HideInInspector]
    public Text ObjectiveText;

    [HideInInspector]
    public int taskNum;

    public Transform[] CarPos;

    [HideInInspector]
    public bool firstBulletCatch = true;

    private string[] nicewords = new string[]
    {
        "Well Done!",
        "Nice Job!",
        "Excellent!",
        "Way To Go!",
        "Nicely Done!"
    };

    private void OnEnable()
    {
        Map = FindObjectOfType<GamePlayHud>().Map;
        ObjectiveDialog = FindObjectOfType<GamePlayHud>().TutorialObjectiveDialog;
        ObjectiveText = ObjectiveDialog.GetComponentInChildren<Text>(true);
        // Fixed slot 8 of BulletBoxes is the box that SpawnBullet later activates.
        BulletSpawnPos = FindObjectOfType<GamePlayHud>().BulletBoxes[8].gameObject;
        OkButton = ObjectiveDialog.GetComponentInChildren<Button>(true).gameObject;

        PlayerCar = GameObject.FindGameObjectWithTag("Player").transform;

    }

    public void SetCarPosition()
    {
        // The car is made kinematic while its position and rotation are set, then returned to
        // physics. Each call uses CarPos[taskNum] and advances taskNum, so the array must hold one
        // entry per call.
        PlayerCar.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        PlayerCar.position = CarPos[taskNum].position;
        PlayerCar.rotation = CarPos[taskNum].rotation;
        PlayerCar.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        taskNum++;
    }

    public void HideObjectiveDialog()
    {
        ObjectiveDialog.SetActive(false);
        LevelBaseTask.rollBack = true;
    }

    private IEnumerator WriteText(string textTo)
    {
        int i = 0;
        OkButton.SetActive(false);
        ObjectiveText.text = string.Empty;

        bool once = false;
        while (i < textTo.Length)
        {
            yield return new WaitForSeconds(0.04f);
            ObjectiveText.text += textTo[i];
            i++;
            // The OK button appears once more than a third of the text is typed, e.g. for 30
            // characters it appears after the 11th, about 0.44 s in.
            if (i > textTo.Length / 3 && once == false)
            {
                once = true;
                OkButton.SetActive(true);
            }
        }

    }

    public void SpawnBullet()
    {
        BulletSpawnPos.SetActive(true);
        firstBulletCatch = false;
    }

    public void InitialObjective()
    {
        StartCoroutine(FindObjectOfType<LevelBaseTask>().RigidBodyBusiness());
        ObjectiveDialog.SetActive(true);
        StartCoroutine(WriteText("\n\nHit the car in front of you to destroy it."));
        Map.SetActive(false);
    }

    public void CatchBulletsDialog()
    {
        ObjectiveDialog.SetActive(true);
        // Random.Range with ints excludes the upper bound, so any of the five praise words can be
        // picked.
        StartCoroutine(WriteText(nicewords[UnityEngine.Random.Range(0, nicewords.Length)] + "\nNow, Collect bullets by following\nthe bullet icon in the map."));
        Map.SetActive(false);
    }

    public void FireBulletsOnCarDialog()
    {
        ObjectiveDialog.SetActive(true);
        StartCoroutine(WriteText(nicewords[UnityEngine.Random.Range(0, nicewords.Length)]
            + "\nYou got bullets.\nNow you can shoot opponents with them.\nTarget the enemy shown in the map."));
        Map.SetActive(false);
    }

}
