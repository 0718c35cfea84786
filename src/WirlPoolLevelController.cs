/*
 * Activates the saved selected car (default index 0) and sets its starting health from
 * VehicleManager's table entry at the same index.
 */
using UnityEngine;

public class WirlPoolLevelController : MonoBehaviour
{
    public GameObject[] PlayerCars;

    public GameObject GarageDoor;

    private void Awake()
    {
        int selectedVehicle = PlayerPrefs.GetInt("VehicleSelected", 0);
        PlayerCars[selectedVehicle].SetActive(true);
        PlayerCars[selectedVehicle].GetComponent<HealthScript>().startingHealth = VehicleManager.vehicleArray[selectedVehicle].Health;
    }
}
