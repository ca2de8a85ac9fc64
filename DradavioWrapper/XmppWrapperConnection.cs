using System;
using System.Runtime.InteropServices;

namespace DradavioWrapper
{
    /// <summary>
    /// The half of XmppWrapper that creates, starts and releases the native directory connection.
    /// </summary>
    public partial class XmppWrapper
    {
        GCHandle m_self;

        /// <summary>
        /// Signs on to the directory with the account and the resource name, through the proxy,
        /// and lets viewers reach the given local servers. The outcome arrives through OnSignOn or
        /// OnClose. A connection started earlier is released first.
        /// </summary>
        public void Start(string login, string password, string resource, ProxyInfo proxy, TunnelInfo[] servers)
        {
            ReleaseConnection();

            unsafe
            {
                m_self = GCHandle.Alloc(this);
                m_callbacks = XmppNative.XmppCallbackProxy_Create(GCHandle.ToIntPtr(m_self));
                m_connect = XmppNative.ConnectXmpp_Create(m_callbacks);

                foreach (TunnelInfo server in servers)
                    XmppNative.ConnectXmpp_AddServer(m_connect, (int)server.serverType, server.addr, server.port);

                XmppNative.ConnectXmpp_Start(m_connect, login ?? "", password ?? "", resource ?? "",
                    (int)proxy.type, proxy.host ?? "", proxy.port, proxy.username ?? "", proxy.password ?? "");
            }
        }

        /// <summary>
        /// A resource name that no other computer signed in to the same account uses.
        /// </summary>
        public static string GenerateUniqueServerResource()
        {
            return "Dradavio" + Guid.NewGuid().ToString("N");
        }

        void ReleaseConnection()
        {
            unsafe
            {
                if (m_connect != null)
                {
                    XmppNative.ConnectXmpp_Release(m_connect);
                    m_connect = null;
                }
                if (m_callbacks != null)
                {
                    XmppNative.XmppCallbackProxy_Release(m_callbacks);
                    m_callbacks = null;
                }
            }

            if (m_self.IsAllocated)
                m_self.Free();
        }
    }
}
