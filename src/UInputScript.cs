/*
 * UIInput subclass that adds an onClick delegate list; Update logs value every frame, and SetPw
 * writes one asterisk per character of value into label.
 */
using UnityEngine;
using System.Collections.Generic;

public class UInputScript : UIInput
{


	public List<EventDelegate> onClick = new List<EventDelegate>();
	private string content = string.Empty;

	void Start () 
	{
	}

	void Update () 
	{
		Debug.LogError ("onChange" + value);
	}

	public void StartScript()
	{
	}

    private void SetPw()
    {
        string text = string.Empty;
        for (int i = 0, imax = value.Length; i < imax; ++i)
        {
            text += "*";
        }
        label.text = text;
        Log.b(text);
    }
}
