/*
 * Declares no fields, so Read and Write consume and emit nothing.
 */
using ConsoleApplication1;

/// <summary>
/// 服务器
/// </summary>
public class Server : Complex
{
	public Server()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
	}
	
	public override void Write(Message msg)
	{
	}
}
