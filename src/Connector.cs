/*
 * Resolves a socket for a route, using the default route when given null; the result is null
 * whenever that route is not currently connected.
 */
using System.Timers;
using ConsoleApplication1;

public class Connector
{
    public Connector() { }

	public static UnitySocket getConnection(Route r)
	{
        if (r == null){ 
            r = Route.GetDefault();
		}
		return r.GetConnection ();
	}

    public static UnitySocket getConnectionWithLog(Route r)
    {
        if (r == null)
        {
            r = Route.GetDefault();
        }
        Log.w("Route info: " + r.ip + ":" + r.port + ",hash=" + r.GetHashCode());
        return r.GetConnection();
    }
}
