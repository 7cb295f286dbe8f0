/*
 * MonoBehaviour whose public OnTouchFishion handler runs no code when called.
 */
using UnityEngine;

public class Fishion : MonoBehaviour {

    public Fishion()
    {
    }

    
    public void OnTouchFishion()
    {
   
    }
}
