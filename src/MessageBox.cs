/*
 * Modal message dialog built from a prefab whose path is set on UIManager. Show instantiates it
 * under the UIManager object and fills in the title and text. It then enables and positions the
 * buttons chosen by ButtonType and stores the callback. Each click destroys the dialog and then
 * reports which button was pressed.
 */
using System;
using UnityEngine;

public class MessageBox : MonoBehaviour
{
    public UILabel title;
    public UILabel message;
    public UIButton ok;
    public UIButton cancel;
    public UIButton close;
    public Action<ClickType> eventcallback;

    /// <summary>
    /// Anchor points: index 0 centres a lone OK button, and indices 1 and 2 place OK and Cancel
    /// side by side. All three must be assigned for the layouts that use them.
    /// </summary>
    public Transform[] poss = new Transform[3];

    public static GameObject Create()
    {
        // With no path configured, this logs and returns null; Show then logs too and returns
        // without a dialog.
        if (string.IsNullOrEmpty(UIManager.instance.messageBoxPath))
        {
            Debug.Log("没有设置 messageBoxPath");
            return null;
        }
        var go = UIManager.instance.Load(UIManager.instance.messageBoxPath);
        return go;
    }

    public static void Show(string message, ButtonType type = ButtonType.OK, Action<ClickType> callback = null, string title = "")
    {
        var prefab = Create();
        if (prefab == null)
        {
            Debug.Log("load error");
            return;
        }
        var go = NGUITools.AddChild(UIManager.instance.gameObject, prefab);
        var box = go.GetComponent<MessageBox>();
        box.message.text = message;

        // An empty or null title hides the title label instead of showing a blank one.
        if (!string.IsNullOrEmpty(title))
        {
            box.title.text = title;
        }
        else
        {
            box.title.gameObject.SetActive(false);
        }

        // All buttons start hidden, and each layout below enables only its own. Close keeps its
        // prefab position in every layout, and handlers are attached to all three buttons whether
        // shown or not.
        box.ok.gameObject.SetActive(false);
        box.cancel.gameObject.SetActive(false);
        box.close.gameObject.SetActive(false);
        box.ok.onClick.Add(new EventDelegate(box.Click_OK));
        box.cancel.onClick.Add(new EventDelegate(box.Click_Cancel));
        box.close.onClick.Add(new EventDelegate(box.Click_Close));

        if (type == ButtonType.OK)
        {
            box.ok.gameObject.SetActive(true);
            box.ok.transform.position = box.poss[0].position;
        }
        if (type == ButtonType.Close)
        {
            box.close.gameObject.SetActive(true);
        }
        if (type == ButtonType.OKCancel)
        {
            box.ok.gameObject.SetActive(true);
            box.cancel.gameObject.SetActive(true);
            box.ok.transform.position = box.poss[1].position;
            box.cancel.transform.position = box.poss[2].position;
        }
        if (type == ButtonType.OKClose)
        {
            box.ok.gameObject.SetActive(true);
            box.close.gameObject.SetActive(true);
            box.ok.transform.position = box.poss[0].position;
        }
        if (type == ButtonType.OkCancelClose)
        {
            box.ok.gameObject.SetActive(true);
            box.cancel.gameObject.SetActive(true);
            box.close.gameObject.SetActive(true);
            box.ok.transform.position = box.poss[1].position;
            box.cancel.transform.position = box.poss[2].position;
        }

        // A null callback is allowed; clicks then only close the dialog.
        box.eventcallback = callback;
    }

    public void Click_OK()
    {
        // Unity defers object destruction to the end of the frame, so the callback still runs
        // while this component exists.
        Destroy();
        if(eventcallback!=null)
        {
            eventcallback(ClickType.OK);
        }
    }

    public void Click_Cancel()
    {
        Destroy();
        if (eventcallback != null)
        {
            eventcallback(ClickType.Cancel);
        }
    }

    public void Click_Close()
    {
        Destroy();
        if (eventcallback != null)
        {
            eventcallback(ClickType.Close);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
