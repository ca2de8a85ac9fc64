// STAND-IN for the native directory-connection library (ConnectXmpp) and the central directory
// behind it. Neither is to be had here (the directory is a sign-in service), so this plain stand-in,
// compiled into DradavioWrapper, lets the project's code run without any network:
// - Start with an empty login closes with ERROR_MISSING_USERNAME. Any other account is signed on
//   at once (nothing is checked); the stand-in then listens on 127.0.0.1, on the port in the
//   environment variable DRADAVIO_DIRECTORY_PORT (a free port when unset), and logs that port.
// - A viewer connecting there sends one byte, the server type it wants (XmppServerType). The
//   incoming tunnel request is raised with that type, the local server registered for it is
//   connected, and bytes are copied both ways until either side closes. Each tunnel has a handle,
//   logged when it opens, that DestroyTunnel closes.
// - SendPing logs a line; Stop closes the listener and the tunnels and reports close with
//   ERROR_NONE; Release frees what Create made. The proxy is only logged.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace DradavioWrapper
{
    public struct XmppCallbackProxy
    {
        public IntPtr wrapper;
    }

    public struct ConnectXmpp
    {
        public IntPtr state;
    }

    public unsafe struct ConnectServerId
    {
        public ConnectServerInfo* value;
    }

    public struct ConnectServerInfo
    {
        public int serverType;
        public ConnectServerId serverId;
    }

    public static unsafe class XmppNative
    {
        class LocalServer
        {
            public int type;
            public string addr;
            public int port;
        }

        class Connection
        {
            public XmppWrapper callbacks;
            public List<LocalServer> servers = new List<LocalServer>();
            public TcpListener listener;
            public Dictionary<int, TcpClient[]> tunnels = new Dictionary<int, TcpClient[]>();
            public int lastHandle;
            public bool closed;
            public bool released;
        }

        static Connection Get(ConnectXmpp* c)
        {
            return (Connection)GCHandle.FromIntPtr(c->state).Target;
        }

        public static XmppCallbackProxy* XmppCallbackProxy_Create(IntPtr wrapper)
        {
            XmppCallbackProxy* p = (XmppCallbackProxy*)Marshal.AllocHGlobal(sizeof(XmppCallbackProxy));
            p->wrapper = wrapper;
            return p;
        }

        public static void XmppCallbackProxy_Release(XmppCallbackProxy* p)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }

        public static ConnectXmpp* ConnectXmpp_Create(XmppCallbackProxy* callbacks)
        {
            Connection conn = new Connection();
            conn.callbacks = (XmppWrapper)GCHandle.FromIntPtr(callbacks->wrapper).Target;

            ConnectXmpp* c = (ConnectXmpp*)Marshal.AllocHGlobal(sizeof(ConnectXmpp));
            c->state = GCHandle.ToIntPtr(GCHandle.Alloc(conn));
            return c;
        }

        public static void ConnectXmpp_AddServer(ConnectXmpp* c, int serverType, string addr, int port)
        {
            Connection conn = Get(c);
            lock (conn)
                conn.servers.Add(new LocalServer { type = serverType, addr = addr, port = port });
        }

        public static void ConnectXmpp_Start(ConnectXmpp* c, string login, string password, string resource,
            int proxyType, string proxyHost, int proxyPort, string proxyUsername, string proxyPassword)
        {
            Connection conn = Get(c);
            new Thread(() => Run(conn, login, resource, proxyType, proxyHost, proxyPort)) { IsBackground = true }.Start();
        }

        static void Run(Connection conn, string login, string resource, int proxyType, string proxyHost, int proxyPort)
        {
            if (login.Length == 0)
            {
                Close(conn, XmppWrapper.XmppErrors.ERROR_MISSING_USERNAME, 0);
                return;
            }

            Log(conn, string.Format("Proxy type {0} {1}:{2}", proxyType, proxyHost, proxyPort));

            int port = 0;
            string portSetting = Environment.GetEnvironmentVariable("DRADAVIO_DIRECTORY_PORT");
            if (!string.IsNullOrEmpty(portSetting))
                port = int.Parse(portSetting);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Log(conn, "Could not listen on port " + port + ": " + e.Message);
                Close(conn, XmppWrapper.XmppErrors.ERROR_SOCKET, e.ErrorCode);
                return;
            }

            lock (conn)
            {
                if (!Alive(conn))
                {
                    listener.Stop();
                    return;
                }
                conn.listener = listener;
            }

            Log(conn, "Signed on as " + login + "/" + resource + "; viewers connect to 127.0.0.1:" +
                ((IPEndPoint)listener.LocalEndpoint).Port);
            if (Alive(conn))
                conn.callbacks.XmppCallbackOnSignOn();

            try
            {
                while (true)
                {
                    TcpClient viewer = listener.AcceptTcpClient();
                    new Thread(() => OpenTunnel(conn, viewer)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static void OpenTunnel(Connection conn, TcpClient viewer)
        {
            int serverType = viewer.GetStream().ReadByte();
            if (serverType < 0)
            {
                viewer.Close();
                return;
            }

            ConnectServerInfo* info = (ConnectServerInfo*)Marshal.AllocHGlobal(sizeof(ConnectServerInfo));
            info->serverType = serverType;
            info->serverId.value = info;
            if (Alive(conn))
                conn.callbacks.XmppCallbackOnIncommingTunnelRequest(info);
            Marshal.FreeHGlobal((IntPtr)info);

            LocalServer server;
            lock (conn)
                server = conn.servers.Find(s => s.type == serverType);

            TcpClient local = new TcpClient();
            try
            {
                if (server == null)
                    throw new SocketException((int)SocketError.ConnectionRefused);
                local.Connect(server.addr, server.port);
            }
            catch (SocketException e)
            {
                Log(conn, "No local server reached for server type " + serverType + ": " + e.Message);
                viewer.Close();
                local.Close();
                return;
            }

            int handle;
            lock (conn)
            {
                if (!Alive(conn))
                {
                    viewer.Close();
                    local.Close();
                    return;
                }
                handle = ++conn.lastHandle;
                conn.tunnels[handle] = new TcpClient[] { viewer, local };
            }
            Log(conn, "Tunnel " + handle + " opened to " + server.addr + ":" + server.port);

            new Thread(() => Copy(conn, handle, viewer, local)) { IsBackground = true }.Start();
            Copy(conn, handle, local, viewer);
        }

        static void Copy(Connection conn, int handle, TcpClient from, TcpClient to)
        {
            byte[] buffer = new byte[65536];
            try
            {
                int n;
                while ((n = from.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    to.GetStream().Write(buffer, 0, n);
            }
            catch (Exception e)
            {
                if (!(e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException))
                    throw;
            }
            CloseTunnel(conn, handle);
        }

        static void CloseTunnel(Connection conn, int handle)
        {
            TcpClient[] ends;
            lock (conn)
            {
                if (!conn.tunnels.TryGetValue(handle, out ends))
                    return;
                conn.tunnels.Remove(handle);
            }
            foreach (TcpClient end in ends)
                end.Close();
            Log(conn, "Tunnel " + handle + " closed");
        }

        static bool Alive(Connection conn)
        {
            lock (conn)
                return !conn.closed && !conn.released;
        }

        static void Log(Connection conn, string line)
        {
            if (!Alive(conn))
                return;

            byte[] bytes = Encoding.Default.GetBytes(line);
            fixed (byte* p = bytes)
                conn.callbacks.XmppCallbackOnLog((sbyte*)p, bytes.Length, true);
        }

        static void Close(Connection conn, XmppWrapper.XmppErrors reason, int error)
        {
            if (Shut(conn))
                conn.callbacks.XmppCallbackOnClose((int)reason, error);
        }

        /// <summary>
        /// Marks the connection closed, and closes the listener and every tunnel. Returns whether
        /// it was open until now.
        /// </summary>
        static bool Shut(Connection conn)
        {
            List<int> handles;
            bool wasOpen;
            lock (conn)
            {
                wasOpen = Alive(conn);
                conn.closed = true;
                if (conn.listener != null)
                    conn.listener.Stop();
                handles = new List<int>(conn.tunnels.Keys);
            }
            foreach (int handle in handles)
                CloseTunnel(conn, handle);
            return wasOpen;
        }

        public static void ConnectXmpp_SendPing(ConnectXmpp* c)
        {
            Log(Get(c), "Ping");
        }

        public static void ConnectXmpp_DestroyTunnel(ConnectXmpp* c, int handle)
        {
            CloseTunnel(Get(c), handle);
        }

        public static void ConnectXmpp_Stop(ConnectXmpp* c)
        {
            Close(Get(c), XmppWrapper.XmppErrors.ERROR_NONE, 0);
        }

        public static void ConnectXmpp_Release(ConnectXmpp* c)
        {
            Connection conn = Get(c);
            Shut(conn);
            lock (conn)
                conn.released = true;

            GCHandle.FromIntPtr(c->state).Free();
            Marshal.FreeHGlobal((IntPtr)c);
        }

        public static ConnectServerId* ConnectServerInfo_GetServerId(ConnectServerInfo* s)
        {
            return &s->serverId;
        }

        public static ConnectServerInfo* ConnectServerId_GetValue(ConnectServerId* id)
        {
            return id->value;
        }

        public static int ConnectServerInfo_GetServerType(ConnectServerInfo* s)
        {
            return s->serverType;
        }
    }
}
