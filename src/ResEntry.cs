/*
 * One downloadable resource entry: a done flag, the file size in bytes, a key and a download URL,
 * serialized in that order.
 */
using ConsoleApplication1;

public class ResEntry : Complex
{
    public bool done;
    public int fileBytes;
    public string key;
    public string url;

    public ResEntry()
    {

    }

    public override void Read(ReceiveMsg rm)
    {
        // The flag is read first, so Write must also send it before fileBytes.
        done = rm.ReceiveBool();
        fileBytes = rm.ReceiveInt();
        key = rm.ReceiveString();
        url = rm.ReceiveString();
    }

    public override void Write(Message msg)
    {
        msg.Send(done);
        msg.Send(fileBytes);
        msg.Send(key);
        msg.Send(url);
    }
}
