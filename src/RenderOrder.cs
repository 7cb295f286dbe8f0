using UnityEngine;

/// <summary>
/// Applies order to the Renderer's sortingOrder once, in Start. Changing order afterwards has no
/// effect.
/// </summary>
public class RenderOrder : MonoBehaviour {
	public int order=20;
	void Awake ()
	{
	}

	// Use this for initialization
	void Start () {
		Renderer renderer = gameObject.GetComponent<Renderer> ();
		if (renderer == null) {
			Debug.Log ("reder is null");
			return;
		}
		renderer.sortingOrder = order;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
