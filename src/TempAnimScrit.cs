/*
 * A MonoBehaviour whose OnDeadOver method is empty and does nothing.
 */
using UnityEngine;

public class TempAnimScrit : MonoBehaviour
{
    void OnDeadOver()
    {
    }
}
