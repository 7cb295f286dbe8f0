using UnityEngine;

/// <summary>
/// Restarts idle from frame 0 and removes itself after one second.
/// </summary>
public class CharactorState_Idle : CharactorState
{
   
	
	// Use this for initialization
	void Start()
	{

		anim.Play(AnimState.f_Idle.ToString(), 0, 0f);
		Destroy(this, 1f);
	}
}
