/// <summary>
/// On Android, a failed first connection disables the server listener view, shows a network error
/// message and returns false; a successful one returns true.
/// </summary>
public class AndroidConnectionStrategy : ConnectionStrategy
{
    public override bool OnFirstConnection(bool connected)
    {
        if (!connected)
        {
            //not found server
            ServerListenerView.enabled = false;
            GlobalManager.instance.messageController.Show("The connection server failed. Please check the network.");
            return false;
        }
        else
        {
            return true;
        }
    }
}
