/*
 * Singleton that, on Awake, loads one prefab per Vehicle_List entry from Resources into
 * playerCars, indexed by enum value.
 */
using UnityEngine;

public class VehicleList : MonoBehaviour
{
    private static VehicleList _Instance;

    internal GameObject[] playerCars;
    internal Vehicle_List _vehicleList;

    internal enum Vehicle_List
    {
        Travis,
        Rebel,
        PD,
        Sahin,
        Chief,
        Iceberg,
        Monster,
        Medic,
        Bull
    };

    public static VehicleList Instance // Can get this from anywhere!
    {
        get
        {
            if (_Instance == null)
            {
                // Searches the scene on first access and returns null if there is no instance.
                _Instance = FindObjectOfType<VehicleList>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        playerCars = new GameObject[System.Enum.GetValues(typeof(Vehicle_List)).Length];

        for (int i = 0; i < playerCars.Length; i++)
            playerCars[i] = Resources.Load("PlayerVehicles/" + System.Enum.GetName(typeof(Vehicle_List), i), typeof(GameObject)) as GameObject;
    }
}
