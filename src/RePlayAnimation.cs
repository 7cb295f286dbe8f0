/*
 * Loops a child's appearance: Play shows the child, and four seconds later the child is hidden and
 * Play runs again, starting the next cycle.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
		
public class RePlayAnimation : MonoBehaviour {
    public GameObject child;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        
	}
    IEnumerator DelayReplay()
    {
        yield return new WaitForSeconds(4f);
        child.SetActive(false);
        Play();
        yield return new WaitForSeconds(1f);
        Debug.LogError("state " );
    }

    public void Play()
    {
        child.SetActive(true);
         StartCoroutine(DelayReplay());
    }
}
