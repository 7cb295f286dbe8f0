/*
 * Plays a counter-attack clip and reports its hit to a Runner_Attack_Counter. Start assigns onHit
 * and onOver outright, replacing any handlers already there; OnOver clears both, returns control
 * to the runner and removes the state.
 */
using UnityEngine;

public class CharactorState_Counter : CharactorState {

	public Charactor target;
	public AnimState counterState;

	void Start () {
		chara.eventListener.onHit = this.OnHit;
		chara.eventListener.onOver = this.OnOver;
		CrossState (counterState.ToString());

	}

	void OnHit () {
		if (runner != null && runner.GetType() == typeof(Runner_Attack_Counter)) {
			Runner_Attack_Counter r = (Runner_Attack_Counter)runner;
			r.OnCounterHit(chara, this);
		}
	}

	void OnOver () {
		chara.eventListener.onHit = null;
		chara.eventListener.onOver = null;
		CallRunnerSwitch ();
		Destroy(this);
	}


}
