/*
 * Creates a TCP stream socket whose address family comes from an IP-type tag added to the host
 * string. GetIPv6 adds the "&&ipv4" tag, and getIPType splits on "&&" and switches to IPv6 only
 * when the tag reads "ipv6". With the GetIPv6 shown here, the family is InterNetwork and the host
 * is unchanged. CreateSocket stores the host it used in IP.
 */
using System;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 创建IPv StreamSocket
/// </summary>
public class SocketIPV6 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; CreateSocket calls getIPType through it, so a SocketIPV6 component must have
    /// woken first.
    /// </summary>
    public static SocketIPV6 instacne;

    public string IP;
    private void Awake()
    {
        instacne = this;
    }

    public static string GetIPv6(string mHost, string mPort )
    {
        string mNewHost = mHost + "&&ipv4";  //默认为 ipv4
        return mNewHost;
    }

    public void getIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily mIPType)
    {
        // The defaults (IPv4 and the original host) remain whenever the tag is missing, is not
        // "ipv6", or parsing throws.
        mIPType = AddressFamily.InterNetwork;

        newServerIp = serverIp;
        try
        {
            string newServerInfo = GetIPv6(serverIp, serverPorts);
            if (!string.IsNullOrEmpty(newServerInfo))
            {
                // "&&" has no special meaning in a regex, so this is a plain split on that text.
                string[] strArray = Regex.Split(newServerInfo, "&&");
              
                if (strArray != null && strArray.Length >= 2)
                {
                    string ipType = strArray[1];
                    if (ipType == "ipv6")
                    {
                        newServerIp = strArray[0];
                        mIPType = AddressFamily.InterNetworkV6;
               
                    }
                }

            }
        }
        catch(Exception ex)
        {
            UnityEngine.Debug.LogError("GetIPv6 error:" + ex);
        }
    }

    /// <summary>
    /// The port is passed on but does not affect the socket, and the socket is returned
    /// unconnected.
    /// </summary>
    public Socket CreateSocket(string serverIp, string serverPorts)
    {
        string newServerIp = string.Empty;
        AddressFamily ipType = AddressFamily.InterNetwork;
        instacne.getIPType(serverIp, serverPorts, out newServerIp, out ipType);

        if (!string.IsNullOrEmpty(newServerIp))
        {
            serverIp = newServerIp;
            UnityEngine.Debug.LogError("newServerIp: " + newServerIp);
            IP = newServerIp;
        }

        Socket client = new Socket(ipType, SocketType.Stream, ProtocolType.Tcp);
        UnityEngine.Debug.LogError("Socket AddressFamily :" + ipType.ToString() + "ServerIp:" + serverIp);

        return client;
    }
}
