/*
 * Scrolls queued chat messages across the screen in a single view. Each message plays to the end
 * before the next is taken, and the view destroys itself once the queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UserSpeakView : EasySmallView {

	public UILabel content;
	public UILabel label_name;
	public TweenPosition tween;

	private TweenPosition tPosition;

	const int MaxWidth = 1000;
	const int Duration = 8;

	readonly Vector3 _from = new Vector3(185, 0, 0);
	readonly Vector3 _to = new Vector3(-244, 0, 0);	
	public void Init(List<string> con, Action callback = null) {
		Debug.LogError ("init " + con[0] + "   " + con [1]);
		label_name.text = con[0] + " :";
		content.text = con [1];
		tween.from = _from;
		// The label starts at x 185 and ends its own width to the left of -244, so wider text
		// travels further.
		tween.to = _to - new Vector3 (content.width, 0, 0);
		// Duration is 8 seconds unless the label is wider than 1000; then it is width / 100 in
		// integer division, so width 1500 gives 15 seconds.
		tween.duration = content.width > MaxWidth ? content.width / 100 : Duration;
		EventDelegate.Add (tween.onFinished, () => {
			if (callback != null) {
				callback ();
			}
			PlayFinish();
		});
		tween.PlayForward ();
	}

	public void PlayUserBoradCast (Action callback) {
		if (UserInstance.instance.UserSpeakContent.Count > 0) {			
			var uc = UserSpeakController.GetUserSpeakContent ();
			label_name.text = uc [0] + " :";
			content.text = uc [1];
			TweenPosition tp = content.gameObject.AddComponent<TweenPosition> ();
			tp.from = _from;
			tp.to = _to - new Vector3 (content.width, 0, 0);
			tp.duration = content.width > MaxWidth ? content.width / 100 : Duration;
			tPosition = tp;
			// On finish, the added tween is removed before the next message plays, which adds a
			// fresh one.
			EventDelegate.Add (tp.onFinished, () => {
				Destroy (tPosition);
				if (callback != null) {
					callback ();
				}
				if (UserInstance.instance.UserSpeakContent.Count == 0) {
					PlayFinish();
				} else {
					PlayUserBoradCast (callback);
				}
			});
			tp.PlayForward ();
		} 
	}

	void PlayFinish()
	{
		Destroy (gameObject, 0.1f);
	}
}
