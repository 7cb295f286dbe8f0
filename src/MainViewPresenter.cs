using UnityEngine;

public class MainViewPresenter : MonoBehaviour {	
	public MainViewPresenter()
	{

	}
}
