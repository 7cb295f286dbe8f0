/*
 * Error carrying a numeric code and a text; Read fills them from a message, code first, then text.
 */
using ConsoleApplication1;

public class BizException : Complex{
    public int code;
    public string info;

    public BizException() { }

    public BizException(int code, string info)
    {
        this.code = code;
        this.info = info;
    }

    public override void Read(ReceiveMsg rm)
    {
        code = rm.ReceiveInt();
        info = rm.ReceiveString();
    }
}
