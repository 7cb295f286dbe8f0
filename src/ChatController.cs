/// <summary>
/// The chat screen (ChatView). The main screen starts the session's chat without showing it;
/// ShowView opens the screen, on the conversation with info's player when info is set
/// (OtherPlayerInfoView's "send message").
/// </summary>
[PrefabAttr("Chat/Prefab_Chat")]
public class ChatController : EasyBaseController<ChatView>
{
    public TalkPlayerInfo info;

    /// <summary>
    /// Starts the session's chat (ChatHelper) if it has not started, so lines are kept and red
    /// points set before the screen is first opened.
    /// </summary>
    public void StartInitChatButNotShow()
    {
        ChatHelper.instance.Listen();
    }

    public void ShowView()
    {
        StartInitChatButNotShow();
        UIManager.instance.NextMoudle(this);
    }
}
