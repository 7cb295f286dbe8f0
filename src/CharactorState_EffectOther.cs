/*
 * Applies each value in ae.hp to chara, one every singleTime seconds, and removes itself after
 * count times singleTime, e.g. 3 values at 0.1 take 0.3 seconds.
 */
using System.Collections;
using UnityEngine;

public class CharactorState_EffectOther : MonoBehaviour
{

	public AttackEffect ae;
	public Charactor chara;
	public float singleTime = 0.1f;

	void Start()
	{
		float executeTime = ae.hp.Count * singleTime;
		StartCoroutine(ChangeHps());
		Destroy(this, executeTime);
		Debug.Log("executeTime:" + executeTime);
	}
	IEnumerator ChangeHps()
	{
		foreach (var i in ae.hp)
		{
			chara.ChangeHp(i, true);
			yield return new WaitForSeconds(singleTime);
		}
	}
}
