/*
 *Maintain a base task for each level
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Keeps score of a level's enemy waves through the shared Constant.EnemyTaskLevelBase counter.
/// When the counter reaches zero it loads the next wave's count from WaveTask and plays the garage
/// cutscene that releases the next cars, or it shows the level-complete dialog after the last wave.
/// In tutorial mode it also shows objective dialogs.
/// </summary>
public class LevelBaseTask : MonoBehaviour
{
    /// <summary>
    /// Static flag polled by RigidBodyBusiness: the player stays kinematic until something sets it
    /// true.
    /// </summary>
    [HideInInspector]
    public static bool rollBack;
    /// <summary>
    /// Waves left, counting the current one; when it is 1 and the counter runs out, the level
    /// completes.
    /// </summary>
    public int EnemyWaves;
    /// <summary>
    /// Task count per wave, indexed by index. Example: EnemyWaves 3 and {5,7,9} start at 5, then 7,
    /// then 9, and after that the level completes.
    /// </summary>
    public int[] WaveTask;
	GameObject MainCamera;
	GameObject canvas;
	public GameObject GarageCamera;
	/// <summary>
	/// Indexed by index-1, so entry 0 plays after the first wave ends.
	/// </summary>
	public GameObject [] CarAnimation;
	public Animator GarageCameraAnimation;
    public GameObject[] carsWave2;
    public GameObject[] carsWave3;

    private SoundManager SoundManager;

	// Use this for initialization
    GamePlayHud gameplay;
	void Start ()
	{
        
			// index is still 0 here, so the first wave's count is loaded before any Update reads
			// the counter.
			Constant.EnemyTaskLevelBase = WaveTask [index];
			MainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
			canvas = GameObject.FindGameObjectWithTag ("Menu");
        this.SoundManager = FindObjectOfType<SoundManager>();
        gameplay = FindObjectOfType<GamePlayHud>();
	}
    bool isLevelComplete;
	// Update is called once per frame
    bool once;
    bool onceMore;
    bool oneTimeMore;
    int index;
	void Update ()
	{
		if (Constant.EnemyTaskLevelBase <= 0) {
				// isLevelComplete stops the dialog from being shown again each frame while the
				// counter stays at or below zero.
				if (!isLevelComplete) {
						if (EnemyWaves > 1) {
								EnemyWaves--;
								index++;
								// The counter is reloaded at once, so later frames don't enter
								// this branch again while the cutscene coroutine is still waiting.
								Constant.EnemyTaskLevelBase = WaveTask [index];
                                // The tutorial skips the garage and enables only the first wave-2
                                // car.
                                if (gameplay.isTutorial)
                                    StartCoroutine(InstantiateLastVehicle());
                                else
                                    StartCoroutine(Showgarage());
						} else {
								GameObject.FindGameObjectWithTag ("Menu").GetComponent<GamePlayHud> ().ShowLevelCompleteDialog ();
								isLevelComplete = true;
						}
				}
		}

        // In the tutorial, counter values 2 and 1 each start one objective coroutine; the once
        // flags are needed because the value stays the same for many frames.
        if (gameplay.isTutorial)
        {
            switch (Constant.EnemyTaskLevelBase)
            {


                case 1:
                    if (!onceMore)
                    {
                        StartCoroutine(ShowLastObjective());
                        onceMore = true;
                    } break;

                case 2:
                    if (!once)
                    {
                        StartCoroutine(ShowNextObjective());
                        once = true;
                    }
                    break;
            }
        }

	}

    IEnumerator InstantiateLastVehicle()
    {
        yield return new WaitForSeconds(0.01f);
        carsWave2[0].SetActive(true);

    }
    /// <summary>
    /// Freezes the player's Rigidbody and checks rollBack once per frame, releasing physics only
    /// after it turns true; both tutorial objectives start it after their dialog.
    /// </summary>
    public IEnumerator RigidBodyBusiness()
    {
        rollBack = false;
        gameplay.Player.GetComponent<Rigidbody>().isKinematic = true;
        while (!rollBack)
        {
            yield return null;
        }
        gameplay.Player.GetComponent<Rigidbody>().isKinematic = false;
    }

    IEnumerator ShowNextObjective()
    {
        yield return new WaitForSeconds(2);
        // Clearing the flag first stops Loading.OnEnable from starting a scene load when the
        // loading screen is enabled on the next line.
        Loading.tutorialFinished = false;
        gameplay.LoadingScreen.SetActive(true);
        FindObjectOfType<TutorialScript>().SetCarPosition();
        yield return new WaitForSeconds(2);
        gameplay.LoadingScreen.SetActive(false);

        FindObjectOfType<TutorialScript>().CatchBulletsDialog();
        gameplay.bulletCounter = 0;
        gameplay.FireBullets(true);
        // The counter has just been reset, so the label reads "0/20".
        gameplay.bulletCount.GetComponentInChildren<UnityEngine.UI.Text>(true).text = gameplay.bulletCounter + "/20";
        yield return new WaitForSeconds(.5f);
        StartCoroutine(RigidBodyBusiness());

    }

    IEnumerator ShowLastObjective()
    {
        yield return new WaitForSeconds(3);

        FindObjectOfType<TutorialScript>().FireBulletsOnCarDialog();
        yield return new WaitForSeconds(.5f);
        StartCoroutine(RigidBodyBusiness());
    }
    /// <summary>
    /// After 4 seconds, freezes the player, swaps the HUD canvas and main camera for the garage
    /// camera and its animation, and plays sound 44; HidegarageAnimation undoes this 4 seconds
    /// later.
    /// </summary>
    IEnumerator Showgarage ()
	{
		yield return new WaitForSeconds (4);
		// The Player tag may have no object, so the lookup is checked before its Rigidbody is
		// used.
		if(GameObject.FindGameObjectWithTag ("Player") != null)
		GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = true;
		canvas.SetActive (false);
		MainCamera.SetActive (false);
		FindObjectOfType<WirlPoolLevelController>().GarageDoor.SetActive(false);
		GarageCamera.SetActive (true);
        // Update already advanced index, so index-1 is the wave that just ended.
        CarAnimation[index-1].SetActive(true);
		GarageCameraAnimation.Play("GarageAnimationLevel4");
		this.SoundManager.PlaySound(44);
		StartCoroutine(HidegarageAnimation());


	}
	IEnumerator HidegarageAnimation()
	{
		yield return new WaitForSeconds (4);
		if(GameObject.FindGameObjectWithTag ("Player") != null)
		GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = false;
		canvas.SetActive (true);
		MainCamera.SetActive (true);
		GarageCamera.SetActive (false);
        CarAnimation[index-1].SetActive(false);
        FindObjectOfType<WirlPoolLevelController>().GarageDoor.SetActive(true);
		GarageCameraAnimation.StopPlayback ();
        // Only index 1 and index 2 have car sets; any later wave spawns nothing here.
        if (index == 1 && carsWave2 != null) {
            for (int i = 0; i < carsWave2.Length; i++) {
                carsWave2[i].SetActive(true);
            }
        } else if (index == 2 && carsWave3 != null) {
            for (int i = 0; i < carsWave3.Length; i++) {
                carsWave3[i].SetActive(true);
            }
        }
	}

}
