/// <summary>
/// Mail.mailType codes (an int on the wire, compared without a cast). MAIL is an ordinary mail;
/// the PAY_ kinds come from "pay for me" requests: the request sent to a friend, the bought item
/// received, and the friend's refusal. The numbers are not written anywhere in the client, so they
/// follow this order; the server stand-in reads them from here.
/// </summary>
public class MailType
{
    public const int MAIL = 1;
    public const int PAY_RQUEST = 2;
    public const int PAY_RECEIVE = 3;
    public const int PAY_REFUSE = 4;
}
