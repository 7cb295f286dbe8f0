using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat screen: one panel per channel (0 world, 1 league, 2 private, 3 customer service), the
/// lines of world and league in grid, those of a private or service conversation in privateGrid,
/// beside the list of the players talked with. New lines are added by ChatHelper's ChatAppender
/// while the screen is open (instance). The input sends a line on the world channel or to the
/// player of the conversation shown.
/// </summary>
public class ChatView : EasyBaseView<ChatController>
{
    public static ChatView instance;

    /// <summary>
    /// The panel shown: a channel number.
    /// </summary>
    public int selectedPanel;

    /// <summary>
    /// The other player of the private or service conversation shown.
    /// </summary>
    public long chattingPlayerId;

    public UIButton worldButton;
    public UIButton leagueButton;
    public UIButton privateButton;
    public UIButton serviceButton;

    /// <summary>
    /// The panel buttons, by channel; they carry the unread red points.
    /// </summary>
    [NonSerialized]
    public List<UIButton> panelButton;

    /// <summary>
    /// The world and league panel.
    /// </summary>
    public GameObject channelPanel;
    public UIScrollView scrollView;
    public MyVerticalGrid grid;

    /// <summary>
    /// The private and service panel: the players talked with, and the conversation shown.
    /// </summary>
    public GameObject privatePanel;
    public UIGrid talkerGrid;
    public GameObject talkerItem;
    public UIScrollView privateScrollView;
    public MyVerticalGrid privateGrid;

    /// <summary>
    /// The prefab of a chat line.
    /// </summary>
    public GameObject otherChatItemSmall;

    /// <summary>
    /// The font of loudspeaker lines.
    /// </summary>
    public Font ContentFont;

    public UIInput input;
    public GameObject sendButton;

    /// <summary>
    /// Opens on the conversation with the controller's player when it has one, else on the world
    /// panel, and shows the lines kept for it.
    /// </summary>
    public override void InitView()
    {
        instance = this;
        ChatHelper helper = ChatHelper.instance;
        panelButton = new List<UIButton> { worldButton, leagueButton, privateButton, serviceButton };
        for (int i = 0; i < panelButton.Count; i++)
        {
            UIEventListener.Get(panelButton[i].gameObject).onClick = OnClickPanel;
            UIEventListener.Get(panelButton[i].gameObject).parameter = i;
        }
        UIEventListener.Get(sendButton).onClick = OnClickSend;
        EventDelegate.Add(input.onSubmit, Send);
        RedPoint rp = UserInstance.instance.RedPoint;
        panelButton[0].SetRedPoint(rp.hasNewGlobalTalk);
        panelButton[1].SetRedPoint(rp.hasNewLeagueTalk);
        panelButton[2].SetRedPoint(rp.hasNewPrivateTalk);
        panelButton[3].SetRedPoint(rp.hasNewServiceTalk);
        TalkPlayerInfo info = GetController().info;
        int panel = 0;
        if (info != null)
        {
            panel = info.channelType;
            chattingPlayerId = info.groupId;
            helper.SetName(info.groupId, info.name);
            helper.CheckAndAddAtFirst(info);
        }
        helper.SetView(this);
        ShowPanel(panel);
    }

    private void OnClickPanel(GameObject go)
    {
        int panel = (int)UIEventListener.Get(go).parameter;
        if (panel != selectedPanel)
        {
            Seen(selectedPanel);
            chattingPlayerId = 0;
            ShowPanel(panel);
        }
    }

    /// <summary>
    /// Shows a channel's panel with the lines kept for it; its unread mark is cleared.
    /// </summary>
    private void ShowPanel(int panel)
    {
        selectedPanel = panel;
        bool channel = panel == 0 || panel == 1;
        channelPanel.SetActive(channel);
        privatePanel.SetActive(!channel);
        if (channel)
        {
            ShowLines(grid, 0);
        }
        else
        {
            ShowTalkers();
            ShowLines(privateGrid, chattingPlayerId);
        }
        Seen(panel);
    }

    private void ShowLines(MyVerticalGrid lines, long groupId)
    {
        Clear(lines.transform);
        if (lines == privateGrid && groupId == 0)
        {
            return;
        }
        ChatHelper helper = ChatHelper.instance;
        foreach (EasyTalkMessage etm in helper.GetTalkMessages(selectedPanel, groupId))
        {
            helper.Appender.AppendHistory(etm);
        }
    }

    /// <summary>
    /// The players talked with on the private or service panel, latest first; a tap opens the
    /// conversation.
    /// </summary>
    public void ShowTalkers()
    {
        if (selectedPanel < 2)
        {
            return;
        }
        Clear(talkerGrid.transform);
        ChatHelper helper = ChatHelper.instance;
        foreach (TalkPlayerInfo tpi in helper.GetTalkers(selectedPanel))
        {
            GameObject go = NGUITools.AddChild(talkerGrid.gameObject, talkerItem);
            go.SetActive(true);
            go.name = "talker" + tpi.groupId;
            go.transform.FindChild("Label_Name").GetComponent<UILabel>().text = helper.GetName(tpi.groupId);
            UIEventListener.Get(go).onClick = OnClickTalker;
            UIEventListener.Get(go).parameter = tpi.groupId;
        }
        talkerGrid.Reposition();
    }

    private void OnClickTalker(GameObject go)
    {
        chattingPlayerId = (long)UIEventListener.Get(go).parameter;
        ShowLines(privateGrid, chattingPlayerId);
        Seen(selectedPanel);
    }

    private static void Clear(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        parent.DetachChildren();
    }

    /// <summary>
    /// The lines of the panel shown have been seen: its unread mark goes.
    /// </summary>
    private void Seen(int panel)
    {
        RedPoint rp = UserInstance.instance.RedPoint;
        switch (panel)
        {
            case 0: rp.hasNewGlobalTalk = false; break;
            case 1: rp.hasNewLeagueTalk = false; break;
            case 2: rp.hasNewPrivateTalk = false; break;
            case 3: rp.hasNewServiceTalk = false; break;
        }
        panelButton[panel].SetRedPoint(false);
    }

    private void OnClickSend(GameObject go)
    {
        Send();
    }

    /// <summary>
    /// Sends the input's text: on the world panel to the world channel, whose lines the server
    /// pushes back to everyone in it; on the private panel to the player of the conversation.
    /// </summary>
    private void Send()
    {
        string text = input.value;
        if (string.IsNullOrEmpty(text))
        {
            GlobalManager.instance.msgToastController.Show("输入不能为空!");
            return;
        }
        if (selectedPanel == 0)
        {
            new ReqTalkChannel().TalkForWorldChat(ok =>
            {
                if (ok)
                {
                    input.value = string.Empty;
                }
            }, UserInstance.instance.USER_DATA.name, text, UserInstance.GenSelfTalkPlayerInfo());
        }
        else if (selectedPanel == 2 && chattingPlayerId != 0)
        {
            new ReqTalk().TalkForPrivate(msg =>
            {
                ChatHelper.instance.SelfPrivateMessage(msg);
                input.value = string.Empty;
            }, chattingPlayerId, text);
        }
    }

    /// <summary>
    /// The customer service's answer to the player's feedback (PushFeedBack), a line of the
    /// service conversation, kept by ChatHelper and shown at once when the chat screen is open.
    /// </summary>
    public static void AnnouceSupportBack(PlayerFeedbackInfo pfi)
    {
        TalkPlayerInfo gm = new TalkPlayerInfo();
        gm.playerId = 1;
        gm.groupId = 1;
        EasyTalkMessage etm = new EasyTalkMessage();
        etm.expand = UserInstance.GenTalkPalyerInfo(gm);
        etm.channel = 3;
        etm.groupId = 1;
        etm.playerName = "GM Helper";
        etm.text = pfi.reply;
        etm.privateShow = true;
        etm.sendTime = DateTime.Now;
        ChatHelper.instance.SetName(1, etm.playerName);
        ChatHelper.instance.Appender.Append(etm);
        if (instance != null)
        {
            instance.ShowTalkers();
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            Seen(selectedPanel);
            instance = null;
            if (ChatHelper.instance != null)
            {
                ChatHelper.instance.SetView(null);
            }
        }
    }
}
