/*
 * Stores a version string and a list of T; Read consumes the fields in the order Write sends them.
 */
using ConsoleApplication1;
using System.Collections.Generic;

	public class ConfigFile<T> : Complex
	{
		
		public string version;
		public List<T> list;
		

		public override void Read (ReceiveMsg rm)
		{
			this.version = rm.ReceiveString();
			this.list = (List<T>)rm.ReceiveList(typeof(T));
		}
		
		public override void Write (Message msg)
		{
			msg.Send(this.version);
			msg.SendList(this.list);
		}
}
