/*
 * Keeps a GameObject and a list of actions. Init stores the object and then calls the virtual
 * SetEvents, so subclasses can fill Events once the object is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewbieExecuteMethod
{
	private GameObject go;
    public List<Action> Events = new List<Action>();
    public void Init(GameObject go)
    {
        this.go = go;
        SetEvents();
    }

	public virtual void SetEvents()
	{
	
	}
}
