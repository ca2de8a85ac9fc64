/*
 * Holds one proxy setting and formats it for display, leaving the password out.
 */
using System;
using DradavioWrapper;

namespace Dradavio
{
    [Serializable]
    public struct ProxyInfo
    {
        public ProxyType type;
        public string username, password, host;
        public int port;
        
        public override string ToString()
        {
            if (type == ProxyType.Http)
                return "http://"+((username != null && username != "") ? username+"@" : "")+host+":"+port;
            else if (type == ProxyType.Socks5)
                return "Socks5 "+host+":"+port;
            else if (type == ProxyType.None)
                return "None";
            else if (type == ProxyType.Auto)
                return "Auto";
            else
                return "Unknown";
        }
    }
}
