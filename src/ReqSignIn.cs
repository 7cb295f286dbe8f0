/*
 * Forwards sign-in calls to the inherited Send; QuerySignIn's callback takes a config, a bool, an
 * int and an int list.
 */
using System;
using System.Collections.Generic;

public class ReqSignIn : AbsRequest {
	public ReqSignIn () : base () {
	}
	public void QuerySignIn (Action<SignInConfig, bool, int, List<int>> action) {
		base.Send(action, "G:SignInHandler.querySignIn");
	}
	public void SignIn (Action<Award> action, int times) {
		base.Send(action, "G:SignInHandler.signIn", times);
	}
}
