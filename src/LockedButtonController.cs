/*
 * Lock overlay for one level button. It hides itself once Constant.currentLevel reaches its level
 * and pulses only the lock of the next level. That lock can be removed by watching a rewarded
 * video, which raises the saved level by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedButtonController : MonoBehaviour
{

    public int level = 1;
    public bool isScale;

    void Update()
    {
        // Example: with currentLevel 2, only the level-3 lock starts the ping-pong scale, and
        // isScale keeps it from being started again each frame.
        if (!isScale && (Constant.currentLevel + 1) == level)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", .35f, "looptype", iTween.LoopType.pingPong));
            isScale = true;
        }

        gameObject.SetActive(((Constant.currentLevel >= level) ? false : true));
    }

	//Unlock Level
    public void UnlockLevel()
    {
        // Only the pulsing lock, the next level's, responds to a press.
        if (isScale)
        {
            Debug.Log("Watching Video Level : " + level);

            // The menu's own reward handler is taken off first so one finished video doesn't also
            // pay the menu reward.
            FindObjectOfType<MainMenuScript>().DisableRewardedVideo();

            
			// Removing before adding keeps the handler from being subscribed twice when the button
			// is pressed again.
			ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardUnlockLevel;
			ConsoliAds.onRewardedVideoAdCompletedEvent += RewardUnlockLevel;
            
            ConsoliGSSUtills.showRewardedVideo();
        }
    }

    void RewardUnlockLevel()
    {
        // Unsubscribes and gives the menu handler back before granting, so the reward runs once
        // per video.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardUnlockLevel;
        FindObjectOfType<MainMenuScript>().EnableRewardedVideo();
        PlayerPrefs.SetInt(Constant.level, PlayerPrefs.GetInt(Constant.level) + 1);
        Constant.currentLevel++;
        gameObject.SetActive(false);
    }
}
