/*
 * Shows a head icon and an energy fill; setting Energy updates the sprite's fill, and ids above 8
 * use icon 1.
 */
using UnityEngine;

public class HeadEnergyItem : MonoBehaviour
{
	public UISprite headEnergy;
	public UISprite headIco;//头像

	private float energy = 0f;

	public float Energy
	{

		get
		{
			return energy;
		}
		set
		{
			headEnergy.fillAmount = value;
			energy = value;
		}
	}


	public void SetIco(int id)
	{
		headIco.spriteName = id > 8 ? "1" : id.ToString();
	}

}
