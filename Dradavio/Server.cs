/*
 * Keeps one sign-in to the directory through XmppWrapper and reports its state. StartConnect
 * releases any previous connection and TLS tunnel, reads the settings, resolves an Auto proxy and
 * starts the VNC TLS tunnel if VNC is enabled. It then hands the wrapper the local servers to
 * offer. The wrapper's sign-on and close callbacks later move the state to Connected or
 * Disconnected. stateInfo, xmpp and sslTunnel are changed only under a lock on the instance, and
 * StateUpdated is raised after that lock is released, under its own eventLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DradavioWrapper;

namespace Dradavio
{
    /// <summary>
    /// The connect server: signs in to the central directory with the stored credentials through
    /// XmppWrapper, and lets viewers reach the enabled local RDP and VNC servers.
    /// </summary>
    public class Server : MarshalByRefObject, IConnectServer
    {
        /// <summary>
        /// The central directory's address, for which the system proxy is looked up.
        /// </summary>
        public const string DirectoryAddress = "https://vendor.example/";

        /// <summary>
        /// The computer's server certificate for VNC over TLS, with its key, in the program's folder.
        /// </summary>
        public const string CertificateFile = "ServerCertificate.pfx";

        public event ConnectServerStateUpdatedDelegate StateUpdated;

        /// <summary>
        /// Read and written only under lock(this); GetStateInformation hands it out under the same
        /// lock.
        /// </summary>
        ConnectServerStateInfo stateInfo;
        /// <summary>
        /// The current connection. Each callback carries its own wrapper and is ignored once that
        /// wrapper no longer matches this field.
        /// </summary>
        XmppWrapper xmpp;
        SslTunnel sslTunnel;
        /// <summary>
        /// Serializes the raising of StateUpdated without holding the instance lock while handlers
        /// run.
        /// </summary>
        object eventLock = new object();

        public Server()
        {
            // Nobody has signed in yet
            stateInfo.state = ConnectServerState.Disconnected;
            stateInfo.error = ConnectServerError.None;
        }

        public ConnectServerStateInfo GetStateInformation()
        {
            lock (this)
                return stateInfo;
        }

        public void StartConnect()
        {
            lock (this)
            {
                // Stops the previous connection and tunnel first, so a repeated StartConnect does
                // not leave two of them running.
                ReleaseXmpp();

                SharedConfig config = new SharedConfig();

                if (!config.IsXmppCredSet())
                {
                    Logging.Error("No credentials to sign in with");
                    SetState(ConnectServerState.Disconnected, ConnectServerError.CredsUnavailable, 0);
                }
                else
                {
                    SetState(ConnectServerState.Connecting, ConnectServerError.None, 0);

                    ProxyInfo proxy = config.proxyInfo;
                    // Auto is resolved here to Http or None, so ToXmppProxy never receives Auto
                    // from this path.
                    if (proxy.type == ProxyType.Auto)
                        proxy = GetAutoProxyInfo();

                    // This must run before LocalServers, which adds the VNC TLS entry only if this
                    // call left sslTunnel set.
                    if (config.VncEnabled)
                        StartSslTunnel(config.VncPort);

                    XmppWrapper wrapper = new XmppWrapper();
                    // The wrapper is stored before Start, so a sign-on or close reported from
                    // Start or later matches xmpp and is not dropped as stale.
                    xmpp = wrapper;
                    // The lambdas capture this wrapper so each callback can be checked against the
                    // current one.
                    wrapper.OnSignOn += () => Xmpp_OnSignOn(wrapper);
                    wrapper.OnClose += (reason, error) => Xmpp_OnClose(wrapper, reason, error);
                    wrapper.OnLog += Xmpp_OnLog;
                    wrapper.OnTunnelRequest += Xmpp_OnTunnelRequest;

                    Logging.Info("Signing in as {0}, proxy {1}", config.XmppLogin, proxy);
                    wrapper.Start(config.XmppLogin, config.XmppPassword, config.XmppServerName,
                        ToXmppProxy(proxy), LocalServers(config));
                }
            }
            // Raised after leaving the lock, so handlers that call back into this object do not
            // wait on it.
            RaiseStateUpdated();
        }

        public void Stop()
        {
            lock (this)
            {
                Logging.Info("Signing off");
                ReleaseXmpp();
                SetState(ConnectServerState.Disconnected, ConnectServerError.None, 0);
            }
            RaiseStateUpdated();
        }

        /// <summary>
        /// The system's proxy for the directory's address, or no proxy where the system has none.
        /// </summary>
        public ProxyInfo GetAutoProxyInfo()
        {
            ProxyInfo info = new ProxyInfo();
            // Starts as no proxy. Only a system proxy that differs from the directory's own
            // address turns it into Http.
            info.type = ProxyType.None;

            Uri directory = new Uri(DirectoryAddress);
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            // A bypassed address gives null. GetProxy returns the destination itself when no proxy
            // applies, and the next check also treats that as no proxy.
            Uri proxy = systemProxy.IsBypassed(directory) ? null : systemProxy.GetProxy(directory);

            if (proxy != null && proxy != directory)
            {
                info.type = ProxyType.Http;
                info.host = proxy.Host;
                info.port = proxy.Port;

                // Example: user info u:p%3Ax is unescaped to u:p:x and split at the first colon
                // only, giving username u and password p:x. With no colon, the password is empty.
                string[] user = Uri.UnescapeDataString(proxy.UserInfo).Split(new char[] { ':' }, 2);
                info.username = user[0];
                info.password = user.Length > 1 ? user[1] : "";
            }
            return info;
        }

        static XmppWrapper.ProxyInfo ToXmppProxy(ProxyInfo proxy)
        {
            XmppWrapper.ProxyInfo info = new XmppWrapper.ProxyInfo();

            // Http maps to the wrapper's Https type, and None, Auto or any other value maps to
            // None. Host, port and credentials are copied whatever the type.
            if (proxy.type == ProxyType.Http)
                info.type = XmppWrapper.ProxyType.Https;
            else if (proxy.type == ProxyType.Socks5)
                info.type = XmppWrapper.ProxyType.Socks5;
            else
                info.type = XmppWrapper.ProxyType.None;

            info.host = proxy.host;
            info.port = proxy.port;
            info.username = proxy.username;
            info.password = proxy.password;
            return info;
        }

        /// <summary>
        /// The enabled local servers that viewers may reach.
        /// </summary>
        XmppWrapper.TunnelInfo[] LocalServers(SharedConfig config)
        {
            // At most three entries result: RDP, plain VNC and VNC over TLS, each at 127.0.0.1.
            List<XmppWrapper.TunnelInfo> servers = new List<XmppWrapper.TunnelInfo>();

            if (config.RdpEnabled)
                servers.Add(LocalServer(XmppWrapper.XmppServerType.XmppServerRdp, config.RdpPort));

            if (config.VncEnabled)
                servers.Add(LocalServer(XmppWrapper.XmppServerType.XmppServerVnc, config.VncPort));

            // Uses the port the tunnel actually listens on, not a configured one.
            if (sslTunnel != null)
                servers.Add(LocalServer(XmppWrapper.XmppServerType.XmppServerVncTls, sslTunnel.actualListeningPort));

            return servers.ToArray();
        }

        static XmppWrapper.TunnelInfo LocalServer(XmppWrapper.XmppServerType type, int port)
        {
            XmppWrapper.TunnelInfo server = new XmppWrapper.TunnelInfo();
            server.serverType = type;
            server.addr = "127.0.0.1";
            server.port = port;
            return server;
        }

        /// <summary>
        /// Starts the TLS tunnel that VNC-over-TLS viewers reach, forwarding to the VNC server on
        /// vncPort. Without a loadable certificate there is no VNC over TLS, and that is logged.
        /// The certificate is looked for beside this assembly where it was installed (CodeBase, as
        /// Location is a temporary copy when assemblies are shadow-copied).
        /// </summary>
        void StartSslTunnel(int vncPort)
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(Server).Assembly.CodeBase).LocalPath);
            string file = Path.Combine(folder, CertificateFile);
            X509Certificate2 certificate;
            try
            {
                certificate = new X509Certificate2(file, "");
            }
            catch (Exception e) when (e is CryptographicException || e is IOException)
            {
                Logging.Error("Could not load the server certificate {0}: {1}", file, e.Message);
                // sslTunnel stays null, as ReleaseXmpp cleared it, so no TLS entry is offered.
                // Other exception types propagate out of StartConnect.
                return;
            }

            sslTunnel = new SslTunnel(vncPort, certificate);
            sslTunnel.Start();
        }

        /// <summary>
        /// Stops and releases the directory connection. Its close event is then ignored, as it no
        /// longer is the current one.
        /// </summary>
        void ReleaseXmpp()
        {
            XmppWrapper wrapper = xmpp;
            // The field is cleared before Stop, so a close callback raised while stopping no
            // longer matches xmpp and is ignored.
            xmpp = null;

            if (wrapper != null)
            {
                wrapper.Stop();
                wrapper.Dispose();
            }

            SslTunnel tunnel = sslTunnel;
            sslTunnel = null;

            if (tunnel != null)
                tunnel.Shutdown();
        }

        void Xmpp_OnSignOn(XmppWrapper wrapper)
        {
            lock (this)
            {
                // A callback from a released connection must not overwrite the state set by Stop
                // or by a newer StartConnect.
                if (wrapper != xmpp)
                    return;

                Logging.Info("Signed in");
                SetState(ConnectServerState.Connected, ConnectServerError.None, 0);
            }
            RaiseStateUpdated();
        }

        void Xmpp_OnClose(XmppWrapper wrapper, XmppWrapper.XmppErrors reason, int error)
        {
            lock (this)
            {
                if (wrapper != xmpp)
                    return;

                // Example: ERROR_SOCKET gives SocketError, with subError set to the numeric value
                // of ERROR_SOCKET, and the raw error number is only logged. ERROR_NONE gives None
                // with subError 0.
                ConnectServerError connectError = ErrorFromCloseReason(reason);
                if (connectError == ConnectServerError.None)
                    Logging.Info("Signed off by the directory");
                else
                    Logging.Error("Directory connection closed: {0} (error {1})", reason, error);

                SetState(ConnectServerState.Disconnected, connectError,
                    connectError == ConnectServerError.None ? 0 : (int)reason);
            }
            RaiseStateUpdated();
        }

        static ConnectServerError ErrorFromCloseReason(XmppWrapper.XmppErrors reason)
        {
            // Any reason not listed here falls to GeneralError.
            switch (reason)
            {
                case XmppWrapper.XmppErrors.ERROR_NONE:
                    return ConnectServerError.None;

                case XmppWrapper.XmppErrors.ERROR_AUTH:
                case XmppWrapper.XmppErrors.ERROR_UNAUTHORIZED:
                    return ConnectServerError.BadCredentials;

                case XmppWrapper.XmppErrors.ERROR_MISSING_USERNAME:
                    return ConnectServerError.CredsUnavailable;

                case XmppWrapper.XmppErrors.ERROR_SOCKET:
                case XmppWrapper.XmppErrors.ERROR_NETWORK_TIMEOUT:
                    return ConnectServerError.SocketError;

                default:
                    return ConnectServerError.GeneralError;
            }
        }

        void Xmpp_OnLog(string log, bool input)
        {
            // Writes < when input is true and > otherwise.
            Logging.Info("Xmpp {0} {1}", input ? "<" : ">", log);
        }

        void Xmpp_OnTunnelRequest(XmppWrapper.XmppServerType serverType)
        {
            Logging.Info("Incoming tunnel request for {0}", serverType);
        }

        /// <summary>
        /// Does not raise StateUpdated. Callers hold the instance lock and call RaiseStateUpdated
        /// after releasing it.
        /// </summary>
        void SetState(ConnectServerState state, ConnectServerError error, int subError)
        {
            stateInfo.state = state;
            stateInfo.error = error;
            stateInfo.subError = subError;
        }

        void RaiseStateUpdated()
        {
            // The delegate returned by SafeInvokeRemotableEvent.Invoke replaces the event's
            // handler list.
            lock (eventLock)
                StateUpdated = (ConnectServerStateUpdatedDelegate)SafeInvokeRemotableEvent.Invoke(StateUpdated, new object[0]);
        }
    }
}
