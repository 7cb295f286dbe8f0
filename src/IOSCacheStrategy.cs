/*
 * iOS cache strategy that turns on turn-in and high effects and turns off the network message
 * wait. It rewrites IPv4 addresses into IPv4-mapped IPv6 form.
 */
using System;
using System.Net.Sockets;

public class IOSCacheStrategy : CacheStrategy {
    public override bool HasTurnInEffect() {
           return true;
    }

    public override bool HasHighEffect() {
        return true; 
    }

    public override bool HasNetMessageWait() {
        return false;
    }

    public override Socket CreateSocket() {
        return new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    }

    public override string ConverIP(string ipAddr) {
        if (ipAddr.Split('.').Length != 4) {
            return ipAddr.Replace("-",":");
        } else {
            string[] arr = ipAddr.Split('.');
            string ipv6head = ShowHex(arr[0]) + ShowHex(arr[1]);
            string ipv6last = ShowHex(arr[2]) + ShowHex(arr[3]);
            string newip = "::FFFF:{0}:{1}";
            return String.Format(newip, ipv6head, ipv6last);
        }
    }
    /// <summary>
    /// Pads each part to two hex digits; a part that is not a number throws from int.Parse.
    /// </summary>
    private string ShowHex(string str){
        var s = int.Parse(str).ToString("x");  
        if (s.Length < 2)  
            s = "0" + s;  
        return s;  
    }
}
