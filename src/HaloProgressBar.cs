/*
 * Drives a material float named _angle from Value, and caches the Renderer. Reading
 * Renderer.material gives this object its own material instance.
 */
using UnityEngine;
public class HaloProgressBar : MonoBehaviour {
	void Start () {
		rend = gameObject.GetComponent<Renderer> ();
	}

	private Renderer rend;
	public Renderer Rend {
		get {
			if(rend == null){
				rend = gameObject.GetComponent<Renderer>();
			}
			return rend;
		}
	}
	[SerializeField]
	private float value  = 0.5f;
	public float Value {
		get { return value; }
		set {

			Rend.material.SetFloat("_angle",value);
			this.value = value;
		}
	}


	void OnDrawGizmos()
	{
	}
}
