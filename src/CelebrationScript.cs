/*
 * An empty MonoBehaviour that declares no fields or messages of its own.
 */
using UnityEngine;

public class CelebrationScript : MonoBehaviour
{
}
