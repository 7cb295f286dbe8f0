/*
 * A MonoBehaviour with Init, Pay(int) and PayCallback(bool), all with empty bodies.
 */
using UnityEngine;

public class PaymentIOS : MonoBehaviour 
{
	public void Init()
	{

	}
	public void Pay(int id)
	{}
	
	public void PayCallback(bool state)
	{}
}
