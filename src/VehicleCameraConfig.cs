using UnityEngine;

/// <summary>
/// Each player car's own camera distance and height, read by SceneVehicleSpawner.
/// </summary>
public class VehicleCameraConfig : MonoBehaviour
{
    public float distance = 6f;
    public float height = 2f;
    public bool reverseCam;
}
