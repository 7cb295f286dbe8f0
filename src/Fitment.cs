/*
 * MonoBehaviour whose public OnTouchFitment handler runs no code when called.
 */
using UnityEngine;

public class Fitment:MonoBehaviour {

    public Fitment()
    {
    }

    
    public void OnTouchFitment()
    {
   
    }
}
