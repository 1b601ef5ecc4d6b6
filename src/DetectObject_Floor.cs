/*
 * When any collider enters this trigger, passes it and this object to DropObjectName.
 */
using UnityEngine;
using UnityEngine.AI;

public class DetectObject_Floor : MonoBehaviour
{
    public UsefulFunctions myfunctions;

    private void OnTriggerEnter(Collider other)
    {
        myfunctions.DropObjectName(other, this.gameObject);
    }
}
