/*
 * Holds a tower progress value plus three lists: gate ids, DreamPagodaRoleInfo entries and battle
 * role ids. Each is received with ReceiveList and sent with Send in matching order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//梦幻塔
public class DreamPagoda : Complex
{
	public int progress;
	public List<int> gateIdList;
	public List<DreamPagodaRoleInfo> roleInfoList;
	public List<int> battleRoleList;

	public DreamPagoda()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		progress = rm.ReceiveInt();
		gateIdList = (List<int>)rm.ReceiveList(typeof(int));
		roleInfoList = (List<DreamPagodaRoleInfo>)rm.ReceiveList(typeof(DreamPagodaRoleInfo));
		battleRoleList = (List<int>)rm.ReceiveList(typeof(int));
	}
	public override void Write(Message msg)
	{
		msg.Send(progress);
		msg.Send(gateIdList);
		msg.Send(roleInfoList);
		msg.Send(battleRoleList);
	}
}
