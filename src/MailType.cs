/// <summary>
/// Mail.mailType codes (an int on the wire, compared without a cast). MAIL is an ordinary mail;
/// the PAY_ kinds come from "pay for me" requests: the request sent to a friend, the bought item
/// received, and the friend's refusal. The numbers are Mail's TYPE_ codes for those mails; the
/// server stand-in reads them from here.
/// </summary>
public class MailType
{
    public const int MAIL = Mail.TYPE_SYS;
    public const int PAY_RQUEST = Mail.TYPE_REQUEST_PAY;
    public const int PAY_RECEIVE = Mail.TYPE_REQUEST_PAY_APPROVE;
    public const int PAY_REFUSE = Mail.TYPE_REQUEST_PAY_REFUSE;
}
