using UnityEngine;

/// <summary>
/// Holds references to the reward icon, piece sprite, count and name labels; it has no behaviour of
/// its own.
/// </summary>
public class DealVictoryAnimation : MonoBehaviour 
{
	public UISprite sprite_prop;
	public UISprite piece;

	public UILabel label_num;
	public UILabel label_name;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{        
	}
}
