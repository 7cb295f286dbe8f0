/*
 * Keeps a static handle to this component, set in Start, whose OnClickReturn shows a fixed message
 * through the global message controller.
 */
using UnityEngine;

public class AndroidInstance : MonoBehaviour {
	public static AndroidInstance instance=null;
	// Use this for initialization
	void Start () {
		instance=this.gameObject.GetComponent<AndroidInstance>();
	}
	public void OnClickReturn()
	{
		GlobalManager.instance.messageController.Show("这里是android 凋用的");
	}
}
