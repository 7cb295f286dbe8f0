/// <summary>
/// How a request shows its progress and reacts to what happens to it: the waiting mask, timeouts,
/// retries, lost connections and the server's error replies. RemoteContext and its subclasses
/// implement it; RemoteHandler and SendHandler call it.
/// </summary>
public interface IRemoteContext
{
    void OnResponseReturn();

    void OnShowWaiting();

    void OnTimeout(OutMessage outMsg);

    int GetWaitingDialogDelay();

    int GetWaitingTimeout();

    int GetServeralRetryTime();

    void OnRequestStart();

    void OnReadResponseFailed(BizException be);

    void OnLongTimeNoConnection(OutMessage msg);

    void OnServeralTimeout(OutMessage msg);

    void OnSendConnectionFailed(RemoteHandler remoteHandler, Message m);

    void OnManagedFailed(BizException be);
}
