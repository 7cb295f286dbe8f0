using UnityEngine;
using com.nucleus.extensions;

public class MainViewPresenter : MonoBehaviour {	
	public MainViewPresenter()
	{

	}
}
