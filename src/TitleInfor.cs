/*
 * Builds the list of face levels, one FaceLvItem per config entry, and scrolls to the player's
 * level when shown.
 */
using UnityEngine;
using System.Collections;
using  System.Collections.Generic;

public class TitleInfor : MonoBehaviour
{
	public UIScrollView scrollView;
	public UIGrid grid_face;
	public GameObject item_face;
	public List<FaceConst> faceConst;

	public void UpdateCurInfo()
	{
		if(faceConst == null)
		{
			faceConst = XmlSysConfig.faceConst;
		}
		GameTool.DeleteGridChild(grid_face.gameObject);

		for(int i = 0 ; i < faceConst.Count; i ++)
		{
			GameObject faceLvItem = NGUITools.AddChild(grid_face.gameObject,item_face);
			faceLvItem.SetActive(true);
			// Row i shows the previous entry's face threshold; the first row shows 0.
			int value = i == 0 ? 0: faceConst[i-1].face;
			FaceLvItem item = faceLvItem.GetComponent<FaceLvItem>();
			item.Init(faceConst[i],value);
			item.gameObject.name = "facelv" + faceConst[i].lv;
		}
	}

	/// <summary>
	/// Runs each time the panel is activated; the view builds the items just before activating it.
	/// </summary>
	public void OnEnable()
	{
		StartCoroutine(ScrollToPos(UserInstance.instance.USER_DATA.faceLevel));
	}


	/// <summary>
	/// The face level is used as a child index. Levels up to 4 need no scroll, and high levels
	/// clamp to 4 from the end: 20 rows with level 18 centers row 16.
	/// </summary>
	private IEnumerator  ScrollToPos(int index)
	{
		if (index <= 4)
		{
			yield break;
		}
		int totalCount = grid_face.transform.childCount;
		if (index >= totalCount - 4)
		{
			index = totalCount - 4;
		}
		UICenterOnChild ui = grid_face.gameObject.AddComponent<UICenterOnChild>();
		// Two frames give the grid time to lay out its children before centering.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Transform t = grid_face.transform.GetChild(index);
		ui.CenterOn(t);
		StartCoroutine(DestroyUICenter(ui));
	}

	private IEnumerator	DestroyUICenter(UICenterOnChild ui)
	{
		yield return new WaitForSeconds(1f);
		// Disabling the centering after a second lets the player scroll freely again.
		ui.enabled = false;
	}
}
