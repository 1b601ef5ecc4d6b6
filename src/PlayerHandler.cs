using UnityEngine;

/// <summary>
/// Added to the player car by SceneVehicleSpawner. It switches the car's controller on and off for the
/// start panel, the cutscenes and the level's end, and holds the car's battery energy.
/// </summary>
public class PlayerHandler : MonoBehaviour
{
    public float totalEnergy = 100;
    RCCCarControllerV2 rccCarController;

    void Awake()
    {
        rccCarController = GetComponent<RCCCarControllerV2>();
    }

    public void StopVehicle()
    {
        rccCarController.canControl = false;
    }

    public void StartVehicle()
    {
        rccCarController.canControl = true;
    }

    // Sent by name on success and failure.
    public void DisableController()
    {
        rccCarController.canControl = false;
    }
}
