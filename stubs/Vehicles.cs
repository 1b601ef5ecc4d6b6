// Stand-ins for the two vehicle assets: the player cars' controller (RCCCarControllerV2) and the enemy
// cars' driver (SAICSmartAICar). They keep the switches the game sets; neither drives a car.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool highwayMode;
    public float highspeedsteerAngle;
    public bool mixedMode;
    public float minSpeedForMixedMode;
}

public class SAICSmartAICar : MonoBehaviour { }
