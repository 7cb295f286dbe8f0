/*
 * Caches Animator hashes for one parameter name and several state names, filled in during Awake;
 * any script that reads these fields before this Awake runs sees zero.
 */
using UnityEngine;

public class HashIds : MonoBehaviour
{
	public int animState;
	public int stateIdle;
	public int stateSkill;
	public int stateBlock;
	public int stateDodge;
	public int stateHurt;
	public int stateDie;
	public int stateBigHit;

	public int stateHit;
	public int stateRun;

	void Awake()
	{
		// Hashing once here lets callers pass ints instead of hashing strings on every use.
		animState = Animator.StringToHash("animState");
		stateIdle = Animator.StringToHash("idle");
		stateSkill = Animator.StringToHash("skill"); 
		stateBlock = Animator.StringToHash("block");
		stateDodge = Animator.StringToHash("dodge"); 
		stateHurt = Animator.StringToHash("hurt"); 
		stateDie = Animator.StringToHash("die");
		stateBigHit = Animator.StringToHash("bigHit"); 


		stateHit = Animator.StringToHash("hit");
		stateRun = Animator.StringToHash("run");
	}
}
