/*
 * Repeatedly invokes a callback each time accumulated frame time passes the interval set by Begin,
 * until stop pauses it or close destroys the component.
 */
using System;
using UnityEngine;
public class MyInvokeRepeate : MonoBehaviour
{
    bool isTimeBegin = false;
    float myTime = 0;
    private Action callback;
    //给一个默认值防止他不被赋值，死循环
    private float space=1;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (isTimeBegin)
        {
            myTime += Time.deltaTime;
            if (myTime > space)
            {
                // Subtracting rather than zeroing keeps the overshoot, so timing doesn't drift;
                // there is at most one call per frame even if several intervals passed.
                myTime -= space;
                if(callback!=null)
                    callback();
                else
                {
                    Debug.Log("--MyInvokeRepeate-- is  null");
                }
            }
        }
	}
   public void Begin(Action callback,float time,float repeatRate)
    {
        isTimeBegin = true;
        myTime = 0;
        space = repeatRate;
        this.callback = callback;
    }
    public void stop()
    {
        isTimeBegin = false;
    }

    public void close()
    {
        Destroy(this);
    }
}
