/*
 * Waits one second after start, then loads the BeginGame level through ABHleper.
 */
using UnityEngine;
using System.Collections;
public class BeginScenceInit : MonoBehaviour {
	// Use this for initialization
	IEnumerator Start () 
    {
        yield return new WaitForSeconds(1.0f);
        ABHleper.LoadLevel("BeginGame");
	}
}
