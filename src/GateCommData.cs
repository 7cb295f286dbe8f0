/*
 * Keeps a nested dictionary for chapter red dots and the star rules for chapter reward boxes.
 * Views call its query methods and SetTransformRedDotState, which acts on a child named
 * Sprite_redDot.
 */
using System.Collections.Generic;
public class GateCommData
{
	private Dictionary<int, Dictionary<int, Dictionary<int, int>>> redDotDic = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
	public void GetRedDotData()
	{
	}

	public bool GetCurChapterRedDotState(int seasonId, int chapterId, bool isElite)
	{
		return false;
	}

	public bool GetCurChapterRedDotStateSingle(int seasonId, int chapterId, bool isElite)
	{
		return false;
	}

	public bool GetRedDotExceptBySection(int seasonId, int chapterId)
	{
		return false;
	}

	public bool GetRedDotCurException(int seasonId, int chapterId, bool isElite)
	{
		return false;
	}

	/// <summary>
	/// A box is claimable when stars reach the threshold for its receive status: 9 at status 0, 21
	/// at 1 and 30 at 2. Status 1 with 25 stars gives true; any other status gives false.
	/// </summary>
	bool CanGetReward(int seasonId, int chapterId, int hasGetStarts, bool isElite)
	{
		int boxGetStatus = ChapterBoxView.FindReceiveStatus(seasonId, chapterId, isElite);
		if ((boxGetStatus == 0 && hasGetStarts >= 9) ||
			 (boxGetStatus == 1 && hasGetStarts >= 21) ||
			 (boxGetStatus == 2 && hasGetStarts >= 30))
		{
			return true;
		}
		return false;
	}
	public void SetTransformRedDotState(UnityEngine.Transform transform, bool state)
	{
		UnityEngine.Transform tf = transform.FindChild("Sprite_redDot");
		if (tf != null)
		{
			tf.gameObject.SetActive(false);
		}
	}

    public bool GetCopyRedDot()
    {
        return false;
    }

}
