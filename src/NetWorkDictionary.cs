using System.Collections.Generic;
using System;

public class NetWorkDictionary
{

	public static Dictionary<int, RemoteHandler> handlerMap = new Dictionary<int, RemoteHandler>();
	public static Dictionary<string, HashSet<RemoteHandler>> serverPusherHandlerMap =
		new Dictionary<string, HashSet<RemoteHandler>>();

	static System.Object locker = new System.Object();

	/// <summary>
	///  放进Map（ID-响应句柄）
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="rh">Rh.</param>
	public static void AddToHandlerMap(int id, RemoteHandler rh)
	{
		lock (locker) {
			handlerMap [id] = rh;
		}
	}

	public static void Remove(int id)
	{
		lock (locker) {
			handlerMap.Remove (id);
		}
	}

	/// <summary>
	///  The response handler registered for the id, or null.
	/// </summary>
	public static RemoteHandler GetHandler(int id)
	{
		RemoteHandler rh = null;
		lock (locker) {
			handlerMap.TryGetValue (id, out rh);
		}
		return rh;
	}
}
