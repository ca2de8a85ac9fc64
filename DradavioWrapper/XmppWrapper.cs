using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace DradavioWrapper
{
    public partial class XmppWrapper: IDisposable
    {
        public unsafe ConnectXmpp* m_connect;
        public unsafe XmppCallbackProxy* m_callbacks;

        /// <summary>
        /// These numbers must equal the native close reason codes, because OnClose casts the raw
        /// int to this enum.
        /// </summary>
        public enum XmppErrors: int
        {
            ERROR_BAD_SERVICE_CONFIG = 14,
            ERROR_SERVICE_CONFIG_FETCH_FAILED = 13,
            ERROR_MISSING_USERNAME = 12,
            ERROR_NETWORK_TIMEOUT = 11,
            ERROR_SOCKET = 10,
            ERROR_DOCUMENT_CLOSED = 9,
            ERROR_CONNECTION_CLOSED = 8,
            ERROR_BIND = 7,
            ERROR_AUTH = 6,
            ERROR_TLS = 5,
            ERROR_UNAUTHORIZED = 4,
            ERROR_VERSION = 3,
            ERROR_STREAM = 2,
            ERROR_XML = 1,
            ERROR_NONE = 0
        }


        public enum ProxyType: int
        {
            Socks5 = 2,
            Https = 1,
            None = 0,
        }

        //should align with ConnectServerType
        public enum XmppServerType: int
        {
            /// <summary>
            /// These numbers must equal the native server type values, because incoming tunnel
            /// requests are cast to this enum.
            /// </summary>
            XmppServerUnknown = 127,
            XmppServerRdp = 2,
            XmppServerVncTls = 1,
            XmppServerVnc = 0,
        }

        public struct CreateTunnelInfo
        {
            public uint port;
            public uint tunnelHandle;
        }

        public struct TunnelInfo
        {
            public XmppServerType serverType;
            public string addr;
            public int port;
            public Hashtable serverInfo;
        }


        /// <summary>
        /// Sign on to the XMPP
        /// </summary>
        public delegate void SignOnEventHandler();

        /// <summary>
        /// Callback on an error when attempting to sign on.  Either authentication
        /// failed or a network error occured (never attempted, connection aborted, etc)
        /// </summary>
        /// <param name="reason">Standardized error code for 
        /// the reason for the session to abort.
        /// </param>
        /// <param name="error">The error value depends on the type of
        /// failure, and is simply the error value provided by the XmppClient    
        /// object.</param>

        public delegate void CloseEventHandler(XmppErrors reason, int error);

       
        /// <summary>
        /// Callback to provide debug messages.
        /// </summary>
        /// <param name="log">Debugging message</param>
        public delegate void LogEventHandler(
            string log,
            [MarshalAs(UnmanagedType.U1)] bool input);


        /// <summary>
        /// Callback called to update the online status for an xmpp user.
        /// </summary>
        /// <param name="jid">XMPP user's jid</param>
        /// <param name="available">Availble or not</param>
        public delegate void StatusUpdateEventHandler(
            string jid,
            [MarshalAs(UnmanagedType.U1)] bool available);

        /// <summary>
        /// Callback called when the service for a jid has been determined
        /// </summary>
        public delegate void ServerInfoUpdateEventHandler(
            string jid,
            Dictionary<string, string> status);

        /// <summary>
        /// Callback for incomming tunnel request
        /// </summary>
        /// <param name="serverType">Optional type of server</param>
        public delegate void IncommingTunnelRequest(
            XmppServerType serverType);


        public void XmppCallbackOnSignOn()
        {
            raise_OnSignOn();
        }

        public void XmppCallbackOnClose(int reason, int error)
        {
            // The native reason is cast without a range check, so subscribers may receive values
            // outside XmppErrors.
            raise_OnClose((XmppErrors) reason, error);
        }

        public unsafe void XmppCallbackOnLog(sbyte* log, int len, [MarshalAs(UnmanagedType.U1)] bool input)
        {
            // Exactly len bytes are read from log and decoded with the system default ANSI code
            // page. No terminating zero is looked for, so log must have at least len readable
            // bytes.
            raise_OnLog(new string(log, 0, len), input);
        }

        public unsafe void XmppCallbackOnIncommingTunnelRequest(ConnectServerInfo* s)
        {
            // The server type is read from the native server info through its server id and cast
            // straight to XmppServerType. A native value with no matching member is passed to
            // subscribers unchanged, not mapped to XmppServerUnknown.
            raise_OnTunnelRequest((XmppServerType)XmppNative.ConnectServerInfo_GetServerType(XmppNative.ConnectServerId_GetValue(XmppNative.ConnectServerInfo_GetServerId(s))));
        }

        public event SignOnEventHandler OnSignOn;
        public event CloseEventHandler OnClose;
        public event LogEventHandler OnLog;
        public event StatusUpdateEventHandler OnStatusUpdate;
        public event ServerInfoUpdateEventHandler OnServerInfo;
        public event IncommingTunnelRequest OnTunnelRequest;

        /// <summary>
        /// The delegate is copied to a local first, so a subscriber removed after the null check
        /// cannot cause a null call.
        /// </summary>
        protected void raise_OnSignOn()
        {
            SignOnEventHandler handler = OnSignOn;
            if (handler != null)
                handler();
        }

        protected void raise_OnClose(XmppErrors reason, int error)
        {
            CloseEventHandler handler = OnClose;
            if (handler != null)
                handler(reason, error);
        }

        protected void raise_OnLog(string log, bool input)
        {
            LogEventHandler handler = OnLog;
            if (handler != null)
                handler(log, input);
        }

        protected void raise_OnStatusUpdate(string jid, bool available)
        {
            StatusUpdateEventHandler handler = OnStatusUpdate;
            if (handler != null)
                handler(jid, available);
        }

        protected void raise_OnServerInfo(string jid, Dictionary<string, string> status)
        {
            ServerInfoUpdateEventHandler handler = OnServerInfo;
            if (handler != null)
                handler(jid, status);
        }

        protected void raise_OnTunnelRequest(XmppServerType serverType)
        {
            IncommingTunnelRequest handler = OnTunnelRequest;
            if (handler != null)
                handler(serverType);
        }

        public struct ProxyInfo
        {
            /// <summary>
            /// Proxy type
            /// </summary>
            public ProxyType type;
            /// <summary>
            /// Proxy Addr
            /// </summary>
            public string host;

            /// <summary>
            /// Proxy port
            /// </summary>
            public int port;

            /// <summary>
            /// Proxy username if applicable
            /// </summary>
            public string username;

            /// <summary>
            /// Proxy password if applicable
            /// </summary>
            public string password;
        }

        /// <summary>
        /// m_connect must point to a live native connection. It is passed to the native call as it
        /// is.
        /// </summary>
        public void SendPing()
        {
            unsafe
            {
                XmppNative.ConnectXmpp_SendPing(m_connect);
            }
        }

        public void DestroyTunnel(int handle)
        {
            unsafe
            {
                XmppNative.ConnectXmpp_DestroyTunnel(m_connect, handle);
            }
        }


        public void Stop()
        {
            unsafe
            {
                XmppNative.ConnectXmpp_Stop(m_connect);
            }
            
        }

        #region IDisposable Members

        /// <summary>
        /// Only a true argument releases the connection. A false argument releases nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseConnection();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // The connection has already been released, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
