using System;

/// <summary>
/// Keeps battle fields on this machine instead of asking the server: TestBattleField saves the
/// fields of a gate's waves it got from the server (Save(bf, wave)) so that a battle can be
/// played again without one.
/// </summary>
public class ReqBattleLocal : AbsRequest {
	public ReqBattleLocal() {
	}
	/// <summary>
	/// Saves bf as the field of the given wave. Where and in what form it is kept is not known.
	/// </summary>
	public void Save(BattleField bf, System.Int32 wave) {
		throw new NotImplementedException();
	}
}
