/*
 * Popup that lays out a list of awards in a grid and closes after the player confirms. Show
 * prepares the window, clones the item template once per merged award and sizes the background,
 * then a coroutine repositions the grid after the frame and turns on the effect. Each button press
 * is debounced for half a second, runs the OK callback, waits a frame and then destroys the
 * window, clearing MessageEnabled so the controller makes a new one next time. Opening hides the
 * henshin model through the event controller, and destroying shows it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AppearEffect(AppearType.SHRINK, 0.2f, 0.2f, true, true)]
public class MessageItemView : EasySmallView
{
	public UIButton btnOK;
	public GameObject goItem;
	public UIGrid grid;
	public UISprite bg;
	public UIPanel panel;
    public GameObject packIcon;
    public GameObject fx;

    private Action actionOK;
    public Action AfterDestroy;
    /// <summary>
    /// Read by MessageItemController; false means this popup is finished and must not be reused.
    /// </summary>
    public bool MessageEnabled = true;
    private bool btnEnabled = true;
    private float duration = 0.5f;
    private float firstDuration = 0.3f;

    public void InitView()
    {
        Vector3 pos = base.transform.localPosition;
        // z is set to -300 before the window opens, and x and y are kept.
        pos.z = -300f;
        transform.localPosition = pos;
        InitWindow();

        GlobalManager.instance.eventController.hideHenshinModelEvent();
    }

	public void Show(List<Award> list, Action actionOK,int type = -1)
	{
	
        InitView();
        this.actionOK = actionOK;
        grid.gameObject.SetActive(true);
        // Old children are removed first so that repeated calls do not stack items.
        GameTool.DeleteGridChild(grid.gameObject);
        // Duplicate awards are merged before counting, so the size and scroll rules below see the
        // merged count.
        list = DataHelper.MergeAward(list);
        // Example: 3 merged awards give a height of 106, and 5 give 206.
        if (list.Count <= 4)
            bg.GetComponent<UIWidget>().height = 106;
        else
            bg.GetComponent<UIWidget>().height = 206;

        string labelType = (type == -1 ? "icon" : "furniture");
        for (int i = 0; i < list.Count; i++)
        {
            // The template is briefly activated so its clone starts active, then deactivated again
            // after the item is set up.
            goItem.SetActive(true);
            GameObject go = NGUITools.AddChild(grid.gameObject, goItem);

            // For up to 8 items, the drag-scroll component is disabled on each item.
            if (list.Count <= 8)
            {
                UIDragScrollView dragScrollView = go.GetComponent<UIDragScrollView>();
                if (dragScrollView != null)
                {
                    dragScrollView.enabled = false;
                }
            }
            Transform tsf = go.transform;

            tsf.GetComponent<PropItem>().InitTexture(list[i]);
            DataHelper.BindOnClickItem(list[i], tsf.gameObject);
            goItem.SetActive(false);
        }
        StartCoroutine(WaitNextReposition());
	}
	
    IEnumerator WaitNextReposition()
    {
        // Waiting until the end of the frame lets the new children exist before the grid positions
        // them; the effect appears 0.3 seconds later.
        yield return new WaitForEndOfFrame();
        grid.repositionNow = true;
        grid.Reposition();
        yield return new WaitForSeconds(firstDuration);
        fx.SetActive(true);
    }

	public void Show(Action actionOK)
	{
        InitView();
        this.actionOK = actionOK;
    }

    private void DoDestory()
    {
        CloseWindow();
        this.MessageEnabled = false;

        if (AfterDestroy != null)
        {
            AfterDestroy();
        }

        GlobalManager.instance.eventController.showHenshinModelEvent();
    }

    IEnumerator ClickDelay()
    {
        yield return new WaitForSeconds(0.5f);
        this.btnEnabled = true;
    }

    private void DoClickDelay()
    {
        // Further clicks are ignored for 0.5 seconds after one is accepted.
        btnEnabled = false;
        StartCoroutine(ClickDelay());
    }

	void ClickOK()
	{
        if (!btnEnabled) return;
        DoClickDelay();
        StartCoroutine(OnOk());
	}

    IEnumerator OnOk()
    {
        if (actionOK != null)
        {
            actionOK();
        }
        // The callback runs first, and the window is destroyed one frame later.
        yield return new WaitForEndOfFrame();
        DoDestory();
    }

    IEnumerator MoveToPack(Transform t)
    {
        // Moves the item to the pack icon while shrinking it to 1/100 scale, both over 0.5
        // seconds.
        Vector3 start = t.transform.localPosition;
        Vector3 end = packIcon.transform.localPosition;
        TweenPosition tp = t.gameObject.AddComponent<TweenPosition>();
        tp.from = start;
        tp.to = end;
        tp.duration = duration;
        tp.PlayForward();

        TweenScale ts = t.gameObject.AddComponent<TweenScale>();
        ts.duration = duration;
        ts.from = Vector3.one;
        ts.to = new Vector3(0.01f, 0.01f, 0.01f);
        ts.PlayForward();
        yield return new WaitForEndOfFrame();
    }

    public void ClickNot()
	{
        if (!btnEnabled) return;
        DoClickDelay();
        StartCoroutine(OnOk());
	}

    public void GuiderCallBack()
    {
        if (!btnEnabled) return;
        DoClickDelay();
        StartCoroutine(OnOk());
    }
}
