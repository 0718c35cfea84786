/*
 * Starts gameplay at this button's level: it plays a click, saves the level to PlayerPrefs and
 * Constant, then hands off to the menu's scene loading.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour
{
    public MainMenuScript menu;

    public int level = 1;

    public void OnPlayPressed()
    {
        GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundManager>().PlaySound(SoundConstants.BUTTON_SOUND);

        PlayerPrefs.SetInt("SELECTED_LEVEL", level);
        Constant.Selected_Level = level;

        menu.loadGameplayScene();
    }

}
