/*
 * Shows queued player chat broadcasts, one view at a time. InitUserSpeakData queues name and
 * message pairs. RollUserSpeak runs as a coroutine on a MonoBehaviour, polls every second, and
 * opens a view only when messages are waiting and goView is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserSpeakController : EasySmallController<UserSpeakView> {

	public IEnumerator RollUserSpeak (MonoBehaviour mb) {		
		while (true) {
			if (UserInstance.instance.isLoading) {
				// While loading, the loop waits an extra two seconds on each pass before checking
				// the queue.
				yield return new WaitForSeconds (2);
			}
			if (UserInstance.instance.UserSpeakContent.Count > 0 && goView == null) {		
				yield return mb.StartCoroutine (Play ());
			}
			yield return new WaitForSeconds (1f);
		}
	}

	IEnumerator Play () {
		CreateView ().PlayUserBoradCast (null);
		yield return null;
	}

	IEnumerator Play(List<string> con) {		
		CreateView ().Init (con);
		yield return null;
	}

	public void InitUserSpeakData (TalkMessage tm) {
		string msg = tm.msg;
		string name = tm.playerTalkInfo.name;
		// Messages with no text are dropped. Each queued entry holds the name at index 0 and the
		// message at index 1.
		if (string.IsNullOrEmpty(msg)) {
			return;
		}
		List<string> uc = new List<string> ();
		uc.Add (name);
		uc.Add (msg);
		UserInstance.instance.UserSpeakContent.Enqueue (uc);
	}
	public static List<string> GetUserSpeakContent () {
		var queue = UserInstance.instance.UserSpeakContent;
		if (queue != null && queue.Count > 0) {
			return queue.Dequeue ();
		}
		return null;
	}
	public override UserSpeakView CreateView ()
	{
		GameObject uiroot = UIManager.getGameObject ();
		if (uiroot == null)
			return null;
		GameObject prefab = GameTool.LoadPrefabByPath ("UIPrefab/Common/Prefab_UserSpeak");		
		goView = NGUITools.AddChild (uiroot, prefab).GetComponent<UserSpeakView> ();
		return goView;
	}
}
