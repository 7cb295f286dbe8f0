/*
 * Serializes a monthly sign-in entry: an int monthId, a string name, then a list of SignInAward,
 * whose elements each use Award's layout followed by vipLevel.
 */
using System.Collections.Generic;

public class SignInConfig : ConsoleApplication1.Complex
{
	public int monthId;

	public string name;

	public List<SignInAward> award;

	public SignInConfig()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		monthId = rm.ReceiveInt();
		name = rm.ReceiveString();
		award = (List<SignInAward>)rm.ReceiveList(typeof(SignInAward));
	}

	public override void Write(Message msg)
	{
		msg.Send(monthId);
		msg.Send(name);
		msg.Send(award);
	}
}
