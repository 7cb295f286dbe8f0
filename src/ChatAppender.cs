/*
 * Takes incoming chat messages, records them in ChatHelper and draws them into the open ChatView,
 * or lights unread markers when they cannot be shown. Every public Append entry point funnels into
 * AppendMsg, which covers text, voice, history and GM helper messages. AppendMsg fixes up the
 * channel and conversation ids before deciding where a message goes. Drawing runs as a coroutine
 * on the chat view because the grid lays out a new row only a frame later. Voice rows share
 * _lastSprite and _sprite, so starting or finishing one playback resets the previous icon.
 */
using System;
using UnityEngine;
using System.Collections;
using YunvaIM;

///ChatApeender is the pipeline of the new talk message.
///When new message is arrived, it adds the message to talk helper for maintaining.
public class ChatAppender
{
    /// <summary>
    /// Set through SetView and may be null or inactive; AppendMsg checks both before drawing.
    /// </summary>
    private ChatView chat;
    private ChatHelper helper;
    private UISprite _lastSprite;
    private UISprite _sprite;
    private Coroutine _blinkCoroutine;

    public ChatAppender(ChatHelper helper)
    {
        this.helper = helper;
    }

    /// <summary>
    /// Sets the view.
    /// When the user has close the chat view, and then it talk time out.
    /// The chat appender will not be able to prove whether the chat view is active.
    /// </summary>
    /// <param name="chat">Chat.</param>
    public void SetView(ChatView chat)
    {
        this.chat = chat;
    }

    /// <summary>
    /// Adds the red point in base.
    /// When special panel is not activated, the red point will be display on the icon of special panel.
    /// /// </summary>
    /// <param name="tpi">Tpi.</param>
    /// <param name="addHistory">If set to <c>true</c> add history.</param>
    private void AddRedPointInBase(TalkPlayerInfo tpi, bool addHistory)
    {
        // Channels 0 and 1 and history replays never set flags here. For channels 2 and 3 the flag
        // is set, and when the chat view is open on another panel, that panel's button shows it
        // too.
        if (tpi.channelType == 0 || tpi.channelType == 1)
        {
            return;
        }
        if (!addHistory)
        {
            return;
        }
        Log.i("channelType Received:" + tpi.channelType);
        if (tpi.channelType == 2)//add unread point on private talk icon
        {
            UserInstance.instance.RedPoint.hasNewPrivateTalk = true;
        }
        if (tpi.channelType == 3)
        {
            UserInstance.instance.RedPoint.hasNewServiceTalk = true;
        }

        if (chat != null && chat.isActiveAndEnabled && chat.selectedPanel != tpi.channelType)
        {
            if (tpi.channelType == 2)//add unread point on private talk icon
            {
                chat.panelButton[2].SetRedPoint(UserInstance.instance.RedPoint.hasNewPrivateTalk);
            }
            if (tpi.channelType == 3)
            {
                chat.panelButton[3].SetRedPoint(UserInstance.instance.RedPoint.hasNewServiceTalk);
            }
        }
    }

    /// <summary>
    /// Appends the message.
    /// 
    /// </summary>
    /// <returns>The message.</returns>
    /// <param name="etm">Etm.</param>
    /// <param name="addHistory">If set to <c>true</c> add history.</param>
    private TalkPlayerInfo AppendMsg(EasyTalkMessage etm, bool addHistory = true)
    {
        string expand = etm.expand;
        TalkPlayerInfo tpi = UserInstance.ParsePlayerInfo(expand);

        tpi.channelType = etm.channel;
        tpi.groupId = etm.groupId;
        tpi.name = etm.playerName;
        etm.playerId = tpi.playerId;

        // Unread flags are raised per channel, and only for messages from other players.
        if (tpi.channelType == 0 && etm.playerId != UserInstance.instance.USER_DATA.playerId)
        {
            UserInstance.instance.RedPoint.hasNewGlobalTalk = true;
        }
        if (tpi.channelType == 1 && etm.playerId != UserInstance.instance.USER_DATA.playerId)
        {
            UserInstance.instance.RedPoint.hasNewLeagueTalk = true;
        }
        if (tpi.channelType == 2 && etm.playerId != UserInstance.instance.USER_DATA.playerId)
        {
            UserInstance.instance.RedPoint.hasNewPrivateTalk = true;
        }
        if (tpi.channelType == 3 && etm.playerId != UserInstance.instance.USER_DATA.playerId)
        {
            UserInstance.instance.RedPoint.hasNewServiceTalk = true;
        }

        //当频道不是世界和军团时，根据groupId计算聊天会话
        if (tpi.channelType != 0 && tpi.channelType != 1)
        {
            // Private and service messages are grouped under the other party: a groupId of 0, or
            // of the local player, becomes the sender's playerId.
            if (tpi.groupId == UserInstance.instance.USER_DATA.playerId || tpi.groupId == 0)
            {
                tpi.groupId = tpi.playerId;
            }
            if (tpi.channelType == 3)
            {
                // On the service channel, any message from someone else is grouped under that
                // sender.
                if (tpi.playerId != UserInstance.instance.USER_DATA.playerId)
                {// 我发的消息，我要接收，传groupId； 我收到的消息，针对该玩家的聊天
                    etm.groupId = tpi.playerId;
                    tpi.groupId = tpi.playerId;
                }
            }


        }
        // Keeps etm and tpi agreeing on groupId before the history storage and panel checks below.
        etm.groupId = tpi.groupId;


        Log.i("ETM here: expand=" + etm.expand + ", channelType = " + etm.channel + ", groupId = " + tpi.groupId + ", playerId = " + tpi.playerId);
        // When addHistory is false, the message is neither stored in the helper nor marked unread.
        if (addHistory)
        {
            Log.i("--------------------------" + tpi.channelType + "---" + tpi.playerId + "---" + tpi.groupId);
            helper.CheckAndAddAtFirst(tpi);
            helper.AddTalkMessage(tpi, etm);
        }

        Log.i("ChatAppenderChat:" + chat);
        // Each of the four checks below sends the message to the unread markers instead of drawing
        // it: no view, an inactive view, another panel selected, or, for private and service
        // channels, another conversation open.
        if (chat == null)
        {
            AddRedPointInBase(tpi, addHistory);
            return tpi;
        }

        if (!chat.isActiveAndEnabled)
        {
            AddRedPointInBase(tpi, addHistory);
            return tpi;
        }

        if (etm.channel != chat.selectedPanel)
        {
            AddRedPointInBase(tpi, addHistory);
            return tpi;
        }

        if (etm.channel != 1 && etm.channel != 0 && etm.groupId != chat.chattingPlayerId)
        {
            AddRedPointInBase(tpi, addHistory);
            return tpi;
        }

        Log.i(etm.privateShow);

        UIScrollView scrollView;
        MyVerticalGrid grid;
        // privateShow selects the private grid and scroll view, and later the narrower content
        // width.
        if (etm.privateShow)
        {
            Log.i(chat.privateGrid.name);
            scrollView = chat.privateScrollView;
            grid = chat.privateGrid;
        }
        else
        {
            scrollView = chat.scrollView;
            grid = chat.grid;
        }


        chat.StartCoroutine(AppendTalkMessage(etm, tpi, grid, scrollView));

        return tpi;
    }

    /// <summary>
    /// Appends the talk message.
    /// 
    /// It generates a talk message content on the screen.
    ///
    /// This is important to note that when generates a message view. It will directly generate a view.
    /// Due to the talk message reposition only has effect in the next frame. It must wait for one frame.
    /// If someone want to send more message than once, it may cause the message render in a wrong place. 
    /// </summary>
    /// <returns>The talk message.</returns>
    /// <param name="etm">Etm.</param>
    /// <param name="tpi">Tpi.</param>
    /// <param name="grid">Grid.</param>
    /// <param name="scrollView">Scroll view.</param>
    private IEnumerator AppendTalkMessage(EasyTalkMessage etm, TalkPlayerInfo tpi, MyVerticalGrid grid, UIScrollView scrollView)
    {
        // Each row is a child of the grid, built from the otherChatItemSmall template.
        GameObject go = NGUITools.AddChild(grid.gameObject, chat.otherChatItemSmall);
        go.SetActive(true);
        Transform chatWrappter = go.transform.FindChild("chatItemWrapper");
        // Voice messages show the voice icon and play on click through BlinkSoundPlay. Their text
        // is replaced by the length in seconds followed by a double quote mark.
        if (etm.soundPlay != null)
        {
            GameObject soundButton = go.transform.FindChild("DragBoxCollider").gameObject;
            GameObject voiceIcon = chatWrappter.Find("voiceIcon").gameObject;
            voiceIcon.SetActive(true);
            Log.i(voiceIcon);
            var voiceIconSprite = voiceIcon.GetComponent<UISprite>();
            UIEventListener.Get(soundButton).onClick = (a) =>
                {
                    BlinkSoundPlay(etm.soundPlay)(voiceIconSprite);
                };
            etm.text = etm.soundTime + "\"";
        }

        Transform top = chatWrappter.FindChild("top");
        string colorStr = etm.isSelf ? "[FFA126]" : "[E5E3BC]";
        UILabel name = top.FindChild("Label_Name").GetComponent<UILabel>();
        name.text = colorStr + etm.playerName;
        // playerId 1 is used by the GM helper rows built in Append(string), so that name is not
        // clickable.
        if (tpi.playerId != 1)
        {
            UIEventListener.Get(name.gameObject).parameter = tpi.playerId;
            UIEventListener.Get(name.gameObject).onClick = ShowUserInfo;
        }

        UILabel content = chatWrappter.FindChild("Label_Content").GetComponent<UILabel>();
        content.text = etm.text;
        content.width = etm.privateShow ? 340 : 430;
        if (etm.isUserSpeak)
        {
            content.trueTypeFont = chat.ContentFont;
        }

        //显示表情，如果是世界聊天，类型为0；并且消息是 "/"+[0-19]的数字
        if (etm.channel == 0 && etm.text.StartsWith("/"))
        {
            string textId = etm.text.Replace("/", string.Empty);
            int id;
            if (int.TryParse(textId, out id) && id >= 0 && id <= 19)
            {
                content.text = "                                                                                                              ";
                UISprite emotionSp = chatWrappter.FindChild("Emotion").GetComponent<UISprite>();
                if (emotionSp != null)
                {
                    emotionSp.spriteName = textId;
                    emotionSp.gameObject.SetActive(true);
                }
            }
        }

        UILabel sendTimeLabel = chatWrappter.FindChild("SendTime").GetComponent<UILabel>();
        // Send time is bucketed: under 30 minutes is Just now, 30 to 59 is 30 minutes ago, and
        // anything older is 1 hours ago. For example, 45 minutes gives 30 minutes ago.
        int minutes = (int)(DateTime.Now - etm.sendTime).TotalMinutes;
        string sendTime;
        if (minutes < 30)
        {
            sendTime = "Just now";
        }
        else if (minutes < 60)
        {
            sendTime = "30 minutes ago";
        }
        else
        {
            sendTime = "1 hours ago";
        }
        sendTimeLabel.text = sendTime;

        UISprite vip = top.FindChild("vip").GetComponent<UISprite>();
        vip.spriteName = tpi.vipLevel + "";
        // The VIP badge is turned on only for levels above 0; at level 0 its active state is left
        // as in the template.
        if (tpi.vipLevel > 0)
        {
            vip.gameObject.SetActive(true);
        }
        GameObject userSpeak = top.FindChild("userSpeak").gameObject;
        if (userSpeak != null)
        {
            userSpeak.SetActive(etm.isUserSpeak);
        }

        // Once the grid passes 11 rows, the oldest row is destroyed immediately, so Reposition
        // already sees the lower count. Only one row is removed per message.
        if (grid.transform.childCount > 11)
        {
            GameObject.DestroyImmediate(grid.transform.GetChild(0).gameObject);
        }

        // Waits for the new row to be laid out before repositioning and scrolling.
        yield return new WaitForEndOfFrame();
        grid.repositionNow = true;
        grid.Reposition();
        Log.i(grid.name);

        // Scrolls to the bottom when the content can move vertically; otherwise it pins the view
        // to the top.
        if (scrollView.shouldMoveVertically)
        {
            yield return chat.StartCoroutine(ChatHelper.ScrollToBottom(grid, scrollView));
        }
        else
        {
            yield return chat.StartCoroutine(ChatHelper.ScrollToTop(grid, scrollView));
        }

    }

    /// <summary>
    /// Append the specified etm.
    /// 
    /// Interface to append a ETM to chat list.
    /// </summary>
    /// <param name="etm">Etm.</param>
    public void Append(EasyTalkMessage etm)
    {
        AppendMsg(etm);
    }

    /// <summary>
    /// Builds a system message from the GM Helper on the world channel with playerId 1. Setting
    /// isSelf to true gives it the self name colour.
    /// </summary>
    public void Append(string s)
    {
        EasyTalkMessage etm = new EasyTalkMessage();
        TalkPlayerInfo tpi = new TalkPlayerInfo();
        tpi.playerId = 1;
        tpi.vipLevel = 99;
        tpi.faceLevel = 40;
        tpi.groupId = 1;
        tpi.userLevel = 99;
        tpi.headIco = 21;
        //     vip,分组tab,playerLevel
        etm.expand = UserInstance.GenTalkPalyerInfo(tpi);
        etm.channel = 0;
        etm.playerName = "GM Helper";
        etm.groupId = 1;
        etm.text = s;
        etm.isVoice = false;
        etm.isSelf = true;
        etm.privateShow = false;
        etm.sendTime = DateTime.Now;
        AppendMsg(etm);
    }

    public void ShowUserInfo(GameObject go)
    {
        // The parameter is the value set from tpi.playerId on the name label in AppendTalkMessage.
        long playerId = (long)UIEventListener.Get(go).parameter;
        GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(playerId);
    }

    /// <summary>
    /// Appends the history.
    /// </summary>
    /// <param name="etm">Etm.</param>
    public void AppendHistory(EasyTalkMessage etm)
    {
        // History replays are drawn but neither stored nor marked unread.
        AppendMsg(etm, false);
    }

    public void AppendTextMsg(EasyTalkMessage etm, ImChannelMessageNotify ico)
    {
        etm.isVoice = false;
        etm.text = ico.messageBody;
        Append(etm);
    }

    public void AppendSoundMsg(EasyTalkMessage etm, ImChannelMessageNotify ico)
    {
        etm.isVoice = true;

        etm.soundPlay = MonoSingleton<YunVaImSDK>.instance.PlaySoundAction(ico.messageBody, PlaySoundOver);
        // The duration in milliseconds becomes whole seconds plus one, so 2500 gives 3 and 3000
        // gives 4.
        etm.soundTime = (int)ico.voiceDuration / 1000 + 1;
        Append(etm);
    }

    public void AppendTextMsg(EasyTalkMessage etm, P2PChatMsg ico)
    {
        etm.isVoice = false;
        etm.text = ico.data;
        etm.expand = ico.ext1;
        Append(etm);
    }

    public void AppendSoundMsg(EasyTalkMessage etm, P2PChatMsg ico)
    {
        etm.isVoice = true;
        etm.soundPlay = MonoSingleton<YunVaImSDK>.instance.PlaySoundAction(ico.data, PlaySoundOver);
        etm.expand = ico.ext1;
        etm.soundTime = ico.audioTime / 1000 + 1;
        Append(etm);
    }

    /// <summary>
    /// Returns a click handler that resets the previous icon, records the clicked one, starts the
    /// blink on the chat view and then plays the sound. chat must be set by the time the handler
    /// runs.
    /// </summary>
    public Action<UISprite> BlinkSoundPlay(Action action)
    {
        return (UISprite sprite) =>
        {
            DisableLastSprite(_sprite);
            ResetLastSprite(_sprite);
            _lastSprite = sprite;
            _blinkCoroutine = chat.StartCoroutine(blink(sprite));
            action();
        };
    }

    private IEnumerator blink(UISprite sprite)
    {
        // Runs at most 99 passes of 0.25 seconds each and stops early once the sprite already
        // shows icon_voice4. Afterwards the sprite is reset to icon_voice3.
        for (int i = 0; i < 99 && sprite.spriteName != "icon_voice4"; i++)
        {
            ResetLastSprite(_lastSprite);
            int index = (i % 3) + 1;
            sprite.spriteName = "icon_voice4";
            yield return new WaitForSeconds(0.25f);
        }

        ResetLastSprite(sprite);
    }

    private void DisableLastSprite(UISprite sp)
    {

        // The string check also skips a sprite whose object Unity has destroyed, since destroyed
        // objects report "null".
        if (sp != null && sp.ToString() != "null" && sp.spriteName != "icon_voice4")
        {
            sp.spriteName = "icon_voice4";

        }

    }

    private void ResetLastSprite(UISprite sp)
    {
        if (sp != null && sp.ToString() != "null" && sp.spriteName != "icon_voice3")
        {
            sp.spriteName = "icon_voice3";
        }
    }

    /// <summary>
    /// Called when playback finishes, to return the voice icon to icon_voice3.
    /// </summary>
    public void PlaySoundOver(ImRecordFinishPlayResp resp)
    {
        DisableLastSprite(_sprite);
        ResetLastSprite(_sprite);
    }
}
