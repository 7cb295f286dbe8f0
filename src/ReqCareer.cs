/*
 * Wraps the career routes of CareerHandler. Each method sends its route and arguments through the
 * inherited Send and reports back only through its callback.
 */
using System;
using System.Collections.Generic;

public class ReqCareer : AbsRequest {
	public ReqCareer() {
	}
	/// <summary>
	/// G:CareerHandler.findChapterCareer
	/// </summary>
	public void FindChapterCareer(Action<PlayerCareer, List<GateTry>> action) {
		// No arguments are sent. The callback takes a PlayerCareer and a List<GateTry>.
		Send(action, 
			"G:CareerHandler.findChapterCareer", 
			new object[0]);
	}
	/// <summary>
	/// G:CareerHandler.queryGateLoot
	/// </summary>
	public void QueryGateLoot(Action<List<GateSimple>> action, System.Int32 goodsId) {
		Send(action, 
			"G:CareerHandler.queryGateLoot", 
			new object[]{goodsId});
	}
	/// <summary>
	/// G:CareerHandler.receiveSectionBox
	/// </summary>
	public void ReceiveSectionBox(Action<List<SectionBoxInfo>, List<Award>> action, System.Int32 chapterId, System.Int32 sectionId, System.Int32 mode) {
		// Three Int32 values go in order: chapterId, sectionId, mode. The callback takes two
		// lists: section box info and awards.
		Send(action, 
			"G:CareerHandler.receiveSectionBox", 
			new object[]{chapterId,sectionId,mode});
	}
	/// <summary>
	/// G:CareerHandler.resetGate
	/// </summary>
	public void ResetGate(Action<List<GateTry>> action, System.Int32 gateId) {
		// ResetGate's callback takes the same List<GateTry> type that FindChapterCareer delivers
		// as its second value.
		Send(action, 
			"G:CareerHandler.resetGate", 
			new object[]{gateId});
	}
} // end public class ReqCareer : AbsRequest
