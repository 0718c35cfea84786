/*
 * On Awake, spawns at the origin the level prefab chosen from levelsArray by the saved
 * SELECTED_LEVEL value, which defaults to 0.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public Transform[] levelsArray;

    void Awake()
    {
        Instantiate(levelsArray[PlayerPrefs.GetInt("SELECTED_LEVEL", 0)], new Vector3(0, 0, 0), Quaternion.identity);
    }

}
