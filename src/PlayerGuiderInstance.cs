/*
 * Tracks the player's position in the newbie guide and moves it along the configured step list in
 * XmlSysConfig.GuiderLinkedListInfo. Init or Reset records the starting step and builds a fresh
 * PlayerGuiderInfo. Next(big, small) maps a step to its key entry, while Next(GuiderInfo) adopts
 * an entry directly unless a ForceNext target is pending. The predicates classify the current big
 * step by range: a -1/-1 position, or any big step of 40 or more, counts as not in the guide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGuiderInstance {
	private int startBig;
	private int startSmall;
	public Action<int> AfterNext;
	private GuiderInfo forceNext;

	public bool IsStartStep (int big, int small)
	{
		Log.b ("StartSTEP::::::::::::::::::::" + startBig);
		Log.b ("StartSTEP::::::::::::::::::::" + startSmall);
		return startBig == big && startSmall == small;
	}

	public int StartBig {
		get {
			return this.startBig;
		}
	}

	public int StartSmall {
		get {
			return this.startSmall;
		}
	}

	public void ForceNext (int big, int small, int tiny)
	{
		Log.b ("Forcing next " + big + small + tiny);        
		forceNext = new GuiderInfo ();
		forceNext.bigid = big;
		forceNext.smallid = small;
		forceNext.tinyId = tiny;
	}

	private PlayerGuiderInfo current;

	/// <summary>
	/// Reading any step before Init has run calls Reset, so both the position and the start step
	/// become big -1, small -1.
	/// </summary>
	private PlayerGuiderInfo Current {
		get {
			if (current == null) {
				this.Reset ();
			}
			return current;
		}
	}

	public void Reset ()
	{
		PlayerGuide pg = new PlayerGuide ();
		pg.bigStep = -1;
		pg.smallStep = -1;
		this.Init (pg);
	}

	public void Init (PlayerGuide pg)
	{
		startBig = pg.bigStep;
		startSmall = pg.smallStep;
		this.current = PlayerGuiderInfo.From (pg);
	}

	/// <summary>
	/// A pending ForceNext target takes priority over gi and is used only once. It also points
	/// NewbieGuideView.current at its linked entry, and that path is the only one that returns
	/// true.
	/// </summary>
	public bool Next (GuiderInfo gi)
	{
		if (forceNext != null) {
			current = PlayerGuiderInfo.From (forceNext);
			forceNext = null;
			NewbieGuideView.current = NextSmall (current.bigStep, current.smallStep, current.tinyStep);
			return true;
		} else {            
			this.current = PlayerGuiderInfo.From (gi);
		}
		return false;
	}

	public int BigStep {
		get { 
			return Current.bigStep;
		}
	}

	public int SmallStep {
		get { 
			return Current.smallStep;
		}
	}

	public int TinyStep {
		get { 
			return Current.tinyStep;
		}
	}

	public bool IsBigStep (int bigStep)
	{
		if (Current.bigStep == bigStep) {			
			return true;
		}
		return false;
	}

	public bool IsStep (int bigStep, int smallStep)
	{
		if (Current.bigStep == bigStep && Current.smallStep == smallStep) {
			return true;
		}
		return false;
	}

	public bool IsNewFunctionAppend ()
	{
		if (UserInstance.Guider.BigStep > 9 && (!UserInstance.Guider.IsStep (20, 2))) {
			return true;
		}
		return false;
	}

	public bool IsNewGuideHelpBattle ()
	{
		Debug.LogError (Current != null && Current.bigStep < 20);
		return Current != null && Current.bigStep < 20 && Current.bigStep >= 0;
	}

	public bool IsBeforeGuideHelpBattle () {
		return Current != null && Current.bigStep <= 14;
	}
	public bool AfterBigStep (int step) {
		return Current != null && Current.bigStep > step;
	}

	/// <summary>
	/// With reverse true this reports whether the big step lies in 0..22. Passing false returns the
	/// opposite, so big step 30 gives true.
	/// </summary>
	public bool IsInGuide1stPart(bool reverse = true) {
		bool part = Current != null && Current.bigStep >= 0 && Current.bigStep <= 22;
		if (reverse) {
			return part;
		} else {
			return !part;
		}
	}

	public bool IsNotInGuide () {
		if (Current != null && Current.bigStep <= -1 && Current.smallStep <= -1) {
			return true;
		}
		if (Current != null && Current.bigStep >= 40) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first list entry that matches both big and small. A tiny of 0 matches any tiny
	/// id; otherwise tiny must equal tinyId. Returns null when nothing matches.
	/// </summary>
	public GuiderInfoLinked NextSmall (int bigStep, int smallStep, int tiny = 0)
	{
		List<GuiderInfoLinked> infolist = XmlSysConfig.GuiderLinkedListInfo;
		GuiderInfoLinked gl = null;
		for (int i = 0; i < infolist.Count; i++) {
			if (infolist [i].guiderInfo.bigid == bigStep && infolist [i].guiderInfo.smallid == smallStep) {
				if (tiny == 0 || infolist [i].guiderInfo.tinyId == tiny) {
					gl = infolist [i];
					break;
				}
			}     
		}
		return gl;
	}

	public void Next (int bigStep, int smallStep)
	{
		if (bigStep >= 40) {
			Current.ResetStep ();
			return;
		}
		List<GuiderInfoLinked> infolist = XmlSysConfig.GuiderLinkedListInfo;
		GuiderInfoLinked next = infolist.Find ((GuiderInfoLinked a) => {
			return a.guiderInfo.bigid == bigStep && a.guiderInfo.smallid == smallStep;
		});
		if (next != null) {
			if (this.AfterNext != null) {
				if (!next.guiderInfo.isKey) {
					// Only while an AfterNext callback is set, a non-key small step is rounded
					// down to its group of ten, e.g. 23 becomes 20.
					smallStep = (int)(smallStep / 10) * 10;
				}
			}
		}
		GuiderInfoLinked currGuid = null;
		for (int i = 0; i < infolist.Count; i++) {
			if (infolist [i].guiderInfo.bigid == bigStep && infolist [i].guiderInfo.smallid == smallStep) {
				currGuid = infolist [i];
				break;
			}     
		} 

		if (currGuid != null) {
			// A non-key entry is replaced by the first key entry with the same big id, which may
			// be null.
			if (!currGuid.guiderInfo.isKey) {
				currGuid = infolist.Find ((a) => {
					return a.guiderInfo.isKey && a.guiderInfo.bigid == currGuid.guiderInfo.bigid;
				});
			}
			// next is non-null here: smallStep is rewritten only after next was found, so when
			// next is missing the same search also fails and currGuid stays null.
			Log.err ("nextStep:" + next.guiderInfo.nextStep);
			// The key entry becomes the position only when next carries a nextStep value.
			// Otherwise, just as when nothing matched, the position drops to -1/-1.
			if (currGuid != null && !next.guiderInfo.nextStep.Equals (string.Empty)) {
				this.current = PlayerGuiderInfo.From (currGuid.guiderInfo);
				Log.err (currGuid.guiderInfo.bigid + "," + currGuid.guiderInfo.smallid + "current:" + current.bigStep + "," + current.smallStep + "," + current.tinyStep);
			} else {
				Current.ResetStep ();
			}
		} else {
			Current.ResetStep ();
		}
		Log.err ("local guide:    big:" + current.bigStep + "   small:" + current.smallStep);
	}

	public void ResetSmallStep ()
	{
		// Sets the small step to 0. The view's current entry then moves to the small 0 entry of
		// the same big id, or to null if no such entry exists.
		Current.ResetSmallStep ();
		List<GuiderInfoLinked> infolist = XmlSysConfig.GuiderLinkedListInfo;
		if (NewbieGuideView.current != null && NewbieGuideView.current.guiderInfo != null) {
			GuiderInfoLinked guiderinfo = infolist.Find ((a) => {
				return a.guiderInfo.bigid == NewbieGuideView.current.guiderInfo.bigid && a.guiderInfo.smallid == 0;
			});
			NewbieGuideView.current = guiderinfo;
		}
	}
}
