/*
 * Popup for writing a loudspeaker message. InitView stores an optional callback and wires the
 * send, close and colour buttons, with each colour button recording its position as the chosen
 * colour. Send rejects empty text and otherwise posts the text and colour index through
 * ReqPack.Loudspeaker. On success it runs the callback and destroys itself; close destroys it
 * without calling back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserSpeakInputView : MonoBehaviour
{
    public List<GameObject> ToggleColorList;
    public GameObject SendBtn;
    public GameObject CloseBtn;
    public UIInput ContentInput;

    private Action _back;
    private int _colorIndex = 0;
    private string _content;

    public void InitView(Action back = null)
    {
        _back = back;
        SetBtnListener();
    }

    private void SetBtnListener()
    {
        UIEventListener.Get(SendBtn).onClick = OnClickSendBtn;
        UIEventListener.Get(CloseBtn).onClick = OnClickCloseBtn;
        for (int i = 0; i < ToggleColorList.Count; i++)
        {
            UIEventListener.Get(ToggleColorList[i]).onClick = OnToggleClick;
            UIEventListener.Get(ToggleColorList[i]).parameter = i;
        }
    }

    private void OnToggleClick(GameObject go)
    {
        // The cast holds because SetBtnListener stored each index as a boxed int; colour 0 is used
        // if none is clicked.
        _colorIndex = (int)UIEventListener.Get(go).parameter;
    }

    private void OnClickSendBtn(GameObject go)
    {
        _content = ContentInput.value;
        if (string.IsNullOrEmpty(_content))
        {
            GlobalManager.instance.msgToastController.Show("输入不能为空!");
            return;
        }
        new ReqPack().Loudspeaker(CallBackSend, _colorIndex, _content);
    }

    private void OnClickCloseBtn(GameObject go)
    {
        Destroy(this.gameObject);
    }

    private void CallBackSend(bool b)
    {
        if (b)
        {
            if (_back != null)
            {
                _back();
            }
            Destroy(this.gameObject);     //发送之后删除对象
        }
    }
}
