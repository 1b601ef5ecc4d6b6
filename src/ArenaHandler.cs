using UnityEngine;

/// <summary>
/// Arena mode: SceneVehicleSpawner hands it the player car and asks it to spawn the AI cars.
/// </summary>
public class ArenaHandler : MonoBehaviour
{
    public GameObject playerCar;
    public GameObject[] aiCars;
    public Transform[] spawnPoints;

    public void SpawnAI()
    {
        for (int i = 0; i < aiCars.Length; i++)
        {
            GameObject aiCar = Instantiate(aiCars[i], spawnPoints[i].position, spawnPoints[i].rotation);
            aiCar.GetComponent<SAICSmartAICar>().enabled = true;
        }
    }
}
