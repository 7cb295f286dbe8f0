/*
 * Logs the object's name with counters 0 to 9 once at startup.
 */
using UnityEngine;

public class TestScript1 : MonoBehaviour 
{




    void Start()
    {
        for (int i = 0; i < 10; i++)
        {
            Debug.Log(gameObject.name+":"+i);
        }
	}

    void Update()
    {
	
	}
}
