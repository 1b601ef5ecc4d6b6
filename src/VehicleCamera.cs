using UnityEngine;

/// <summary>
/// Follows the player car that SceneVehicleSpawner hands it, behind it at distance and above it at height.
/// </summary>
public class VehicleCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance = 6f;
    public float height = 2f;
    public bool reverseCam;

    void LateUpdate()
    {
        if (!playerCar)
        {
            return;
        }
        transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
        transform.LookAt(playerCar.position);
    }
}
