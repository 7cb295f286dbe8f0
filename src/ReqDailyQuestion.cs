/*
 * Wraps the daily quiz routes of DailyQuestionHandler; only Answer sends an argument, and the
 * others send empty arrays. Four callbacks take a single DailyQuestionInfo (Start,
 * GetNextQuestion, GetMyDailyQuestionInfo, Answer), and GetRank takes a list of them.
 */
using System;
using System.Collections.Generic;

public class ReqDailyQuestion : AbsRequest {
	public ReqDailyQuestion() {
	}
	/// <summary>
	/// G:DailyQuestionHandler.answer
	/// </summary>
	public void Answer(Action<DailyQuestionInfo> action, System.Int32 selection) {
		// selection is the only element, an Int32.
		Send(action, 
			"G:DailyQuestionHandler.answer", 
			new object[]{selection});
	}
	/// <summary>
	/// G:DailyQuestionHandler.getAwardConfig
	/// </summary>
	public void GetAwardConfig(Action<List<AwardPack>, List<AwardPack>> action) {
		// The callback receives two values of the same type, List<AwardPack>, so their order is
		// the only thing that tells them apart.
		Send(action, 
			"G:DailyQuestionHandler.getAwardConfig", 
			new object[0]);
	}
	/// <summary>
	/// G:DailyQuestionHandler.getMyDailyQuestionInfo
	/// </summary>
	public void GetMyDailyQuestionInfo(Action<DailyQuestionInfo> action) {
		Send(action, 
			"G:DailyQuestionHandler.getMyDailyQuestionInfo", 
			new object[0]);
	}
	/// <summary>
	/// G:DailyQuestionHandler.getNextQuestion
	/// </summary>
	public void GetNextQuestion(Action<DailyQuestionInfo> action) {
		Send(action, 
			"G:DailyQuestionHandler.getNextQuestion", 
			new object[0]);
	}
	/// <summary>
	/// G:DailyQuestionHandler.getRank
	/// </summary>
	public void GetRank(Action<List<DailyQuestionInfo>> action) {
		Send(action, 
			"G:DailyQuestionHandler.getRank", 
			new object[0]);
	}
	/// <summary>
	/// G:DailyQuestionHandler.start
	/// </summary>
	public void Start(Action<DailyQuestionInfo> action) {
		Send(action, 
			"G:DailyQuestionHandler.start", 
			new object[0]);
	}
} // end public class ReqDailyQuestion : AbsRequest
