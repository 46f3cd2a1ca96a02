/*
 * Holds only an empty Awake, so the component has no effect.
 */
using UnityEngine;

public class DebugModeIndicator : MonoBehaviour
{
    void Awake()
    {
    }
}
