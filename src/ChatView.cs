using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat screen: one panel per channel (0 world, 1 league, 2 private, 3 customer service), the
/// lines of world and league in grid, those of a private or service conversation in privateGrid.
/// New lines are added by ChatHelper's ChatAppender while the screen is open (instance).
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

    /// <summary>
    /// The panel buttons, by channel; they carry the unread red points.
    /// </summary>
    public List<UIButton> panelButton;

    public UIScrollView scrollView;
    public MyVerticalGrid grid;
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

    /// <summary>
    /// Opens on the conversation with the controller's player when it has one, else on the world
    /// panel, and shows the lines kept for it.
    /// </summary>
    public override void InitView()
    {
        instance = this;
        ChatHelper helper = ChatHelper.instance;
        TalkPlayerInfo info = GetController().info;
        if (info != null)
        {
            selectedPanel = info.channelType;
            chattingPlayerId = info.groupId;
            helper.CheckAndAddAtFirst(info);
        }
        else
        {
            selectedPanel = 0;
        }
        helper.SetView(this);
        foreach (EasyTalkMessage etm in helper.GetTalkMessages(selectedPanel, chattingPlayerId))
        {
            helper.Appender.AppendHistory(etm);
        }
    }

    /// <summary>
    /// The customer service's answer to the player's feedback (PushFeedBack).
    /// </summary>
    public void AnnouceSupportBack(PlayerFeedbackInfo pfi)
    {
        throw new NotImplementedException();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            if (ChatHelper.instance != null)
            {
                ChatHelper.instance.SetView(null);
            }
        }
    }
}
