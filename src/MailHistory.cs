/// <summary>
/// Keeps Mail's wire format unchanged, since Read and Write only hand off to Mail.
/// </summary>
public class MailHistory : Mail {
    public MailHistory():base(){

    }

    public override void Read(ReceiveMsg rm) {
        base.Read(rm);

    }
	public override void Write (Message msg) {
        base.Write(msg);

    }
}
