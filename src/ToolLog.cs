/*
 * Lazily creates and caches another ToolLog in a per-object, non-static field.
 */
using UnityEngine;

public class ToolLog
{
	private ToolLog _instance;
	
	
	
	public ToolLog instance {
		get {
			if (_instance == null) {
				_instance = new ToolLog();
			}
			return _instance;
		}
	}
}
