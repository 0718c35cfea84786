/*
 * Keeps a static table of six vehicles, each with a lock flag, price and health. VehicleManager's
 * Awake builds default entries, then overlays any values saved in PlayerPrefs under keys such as
 * isLoacked0 or price3. Other scripts read the static array afterwards.
 */
using UnityEngine;

public class VehicleClass : MonoBehaviour
{
    public class Vehicle
    {
        public int isLoacked;

        public int Price;

        public int Health;

        public Vehicle(int isLoacked, int Price, int Health)
        {
            this.isLoacked = isLoacked;
            this.Price = Price;
            this.Health = Health;
        }
    }
}

public class VehicleManager : MonoBehaviour
{
    public static VehicleClass.Vehicle[] vehicleArray;

    private void Awake()
    {
        // Defaults used when nothing is saved.
        vehicleArray = new VehicleClass.Vehicle[6];
        vehicleArray[0] = new VehicleClass.Vehicle(0, 0, 100);
        vehicleArray[1] = new VehicleClass.Vehicle(1, 2000, 150);
        vehicleArray[2] = new VehicleClass.Vehicle(1, 3500, 200);
        vehicleArray[3] = new VehicleClass.Vehicle(1, 5000, 200);
        vehicleArray[4] = new VehicleClass.Vehicle(1, 7000, 250);
        vehicleArray[5] = new VehicleClass.Vehicle(1, 10000, 300);
        UpdateVehicleArray();
    }

    public void UpdateVehicleArray()
    {
        for (int i = 0; i < vehicleArray.Length; i++)
        {
            // Each stored value falls back to the current entry, so a missing key keeps the
            // default, e.g. with Health5 absent, entry 5 keeps 300.
            vehicleArray[i].isLoacked = PlayerPrefs.GetInt("isLoacked" + i, vehicleArray[i].isLoacked);
            vehicleArray[i].Price = PlayerPrefs.GetInt("price" + i, vehicleArray[i].Price);
            vehicleArray[i].Health = PlayerPrefs.GetInt("Health" + i, vehicleArray[i].Health);
        }
    }

    public static void Unlockcar(int IsUnlocked, int pVehicleID)
    {
        vehicleArray[pVehicleID].isLoacked = IsUnlocked;
        PlayerPrefs.SetInt("isLoacked" + pVehicleID, 0);
    }

    public void UnlockAllCars()
    {
        for (int i = 0; i < vehicleArray.Length; i++)
        {
            // Writes 0 for every slot, then reloads so the array matches the saved flags.
            PlayerPrefs.SetInt("isLoacked" + i, 0);
        }
        UpdateVehicleArray();
    }
}
