/*
 * Exercises the shared services that ServicesHost hands out: the connection server, the automatic
 * proxy, the mDNS publisher, the log and its listeners, stored settings, and the Windows service
 * that serves them over IPC. xUnit builds a new instance for each test and disposes it afterwards,
 * so every test gets its own SettingsScope. Several outcomes are read from the global log,
 * counting only entries added after an index taken beforehand.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.ServiceProcess;
using Microsoft.Win32;
using Xunit;

namespace Dradavio.Tests
{
    /// <summary>
    /// The shared services as ServicesHost joins them, used in-process or through the service.
    /// </summary>
    [Collection("Registry")]
    public class ServicesTests : IDisposable
    {
        readonly SettingsScope settings = new SettingsScope();

        public void Dispose()
        {
            settings.Dispose();
        }

        /// <summary>
        /// Skipping the first from entries means only entries logged after that index count. The
        /// text may appear anywhere within a message.
        /// </summary>
        static bool Logged(int from, string text)
        {
            return Logging.GetGlobalLog().Skip(from).Any(e => e.message.Contains(text));
        }

        [Fact]
        public void ConnectServerReportsASocketErrorWhenTheDirectoryCannotBeReached()
        {
            SettingsScope.Store(c => { c.XmppLogin = "user@example.com"; c.XmppPassword = "secret"; c.RdpEnabled = true; });
            // The busy listener holds a loopback port, and its number goes into
            // DRADAVIO_DIRECTORY_PORT. XmppNative.Run then cannot listen there and closes the
            // connection with ERROR_SOCKET, which the server must report as SocketError.
            TcpListener busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            Environment.SetEnvironmentVariable("DRADAVIO_DIRECTORY_PORT", ((IPEndPoint)busy.LocalEndpoint).Port.ToString());
            try
            {
                Server server = new Server();
                int updates = 0;
                server.StateUpdated += () => updates++;
                server.StartConnect();
                Ui.PumpUntil(() => server.GetStateInformation().state == ConnectServerState.Disconnected);

                ConnectServerStateInfo state = server.GetStateInformation();
                Assert.Equal(ConnectServerError.SocketError, state.error);
                Assert.Equal(10, state.subError);
                Assert.Equal(2, updates);

                server.Stop();
                Assert.Equal(ConnectServerError.None, server.GetStateInformation().error);
            }
            finally
            {
                // Once the variable is unset, XmppNative.Run listens on port 0 again, a free port,
                // for later tests; busy is stopped only after that.
                Environment.SetEnvironmentVariable("DRADAVIO_DIRECTORY_PORT", null);
                busy.Stop();
            }
        }

        [Fact]
        public void AutoProxyIsTheSystemProxyForTheDirectory()
        {
            string old = Environment.GetEnvironmentVariable("http_proxy");
            try
            {
                // The URL carries a user, a password, a host and a port. The user name, host and
                // port must come through as an Http proxy, and with the variable unset the type
                // must be None.
                Environment.SetEnvironmentVariable("http_proxy", "http://proxyuser:pw@proxy.example:3128");
                ProxyInfo proxy = new Server().GetAutoProxyInfo();
                Assert.Equal(ProxyType.Http, proxy.type);
                Assert.Equal("proxy.example", proxy.host);
                Assert.Equal(3128, proxy.port);
                Assert.Equal("proxyuser", proxy.username);

                Environment.SetEnvironmentVariable("http_proxy", null);
                Assert.Equal(ProxyType.None, new Server().GetAutoProxyInfo().type);
            }
            finally
            {
                Environment.SetEnvironmentVariable("http_proxy", old);
            }
        }

        [Fact]
        public void PublisherPublishesTheEnabledServersOnlyWhileEnabled()
        {
            BonjourPublisher publisher = new BonjourPublisher();
            int updates = 0;
            publisher.StateUpdated += () => updates++;
            int from = Logging.GetGlobalLog().Length;

            SettingsScope.Store(c => { c.RdpEnabled = true; c.RdpPort = 3391; });
            publisher.StartPublish();
            // MdnsResponder.Register logs "registered <name>.<type>.local. on port <port>", so
            // with RDP on 3391 the line ends "._rdp._tcp.local. on port 3391". No _rfb._tcp line
            // may appear.
            Assert.True(Logged(from, "._rdp._tcp.local. on port 3391"));
            Assert.False(Logged(from, "_rfb._tcp"));
            Assert.True(Logged(from, "mDNS publishing Started (None)"));

            SettingsScope.Store(c => c.BonjourEnabled = false);
            publisher.StartPublish();
            // MdnsResponder.Unregister logs "withdrew" only when the name was registered, so this
            // line proves the RDP entry was published before and has now been taken back.
            Assert.True(Logged(from, "withdrew " + Environment.MachineName + "._rdp._tcp.local."));
            Assert.True(Logged(from, "mDNS publishing Stopped (Disabled)"));

            // A registration that the responder refuses leaves nothing published
            SettingsScope.Store(c => { c.BonjourEnabled = true; c.VncEnabled = true; c.VncPort = 0; });
            from = Logging.GetGlobalLog().Length;
            publisher.StartPublish();
            Assert.True(Logged(from, "mDNS publishing Stopped (BonjourUnavailable)"));
            Assert.True(Logged(from, "withdrew " + Environment.MachineName + "._rdp._tcp.local."));
            Assert.Equal(3, updates);
        }

        [Fact]
        public void LogListenersGetNewEntriesAndUnreachableOnesAreDropped()
        {
            int calls = 0, unreachableCalls = 0;
            Logging.LogUpdateDelgate listener = entry => calls++;
            // This listener throws on its first call. Logging logs the remoting exception and
            // calls it no more, so it runs once while the other listener sees both entries.
            Logging.LogUpdateDelgate unreachable = entry => { unreachableCalls++; throw new RemotingException("gone"); };
            Logging.AddListener(unreachable);
            Logging.AddListener(listener);
            try
            {
                Logging.Info("first {0}", 1);
                Logging.Info("second");
                Assert.Equal(2, calls);
                Assert.Equal(1, unreachableCalls);
                Assert.True(Logged(0, "Caught remoting exception when invoking callback"));

                // ErrorNoUpdateInvoke still records an Error entry, as the last log entry shows,
                // but calls no listener, so calls stays at 2.
                Logging.ErrorNoUpdateInvoke("not passed on");
                Assert.Equal(2, calls);
                Assert.Equal(Logging.LogEntryType.Error, Logging.GetGlobalLog().Last().type);
            }
            finally
            {
                Logging.RemoveListener(listener);
            }
        }

        [Fact]
        public void PasswordIsStoredProtectedAndNeverReadsBackThroughTheUiCopy()
        {
            // Old settings: a resource id and a proxy password kept in plain text
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SharedConfig.RegSubPath))
            {
                // These are old-style settings with a plain-text proxy password. After the save
                // they must be at settings version 3, with the resource id kept and the proxy
                // password no longer stored in plain text.
                key.SetValue("ResourceId", "old-resource");
                key.SetValue("proxy.password", "proxy-secret");
            }
            // The copy handed to the UI reads the password as empty and, after Save, as
            // BOGUSPASSWORD. A fresh SharedConfig reads the real password, and the stored Password
            // value does not contain it.
            SharedConfigWithNonReadablePassword uiCopy = (SharedConfigWithNonReadablePassword)ServicesHost.GetLocalServiceHost().GetConfig();
            Assert.Equal("", uiCopy.XmppPassword);
            uiCopy.XmppPassword = "secret";
            uiCopy.Save();

            Assert.Equal("BOGUSPASSWORD", uiCopy.XmppPassword);
            Assert.Equal("secret", new SharedConfig().XmppPassword);
            Assert.Equal("proxy-secret", new SharedConfig().proxyInfo_password);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SharedConfig.RegSubPath))
            {
                Assert.DoesNotContain("secret", (string)key.GetValue("Password"));
                Assert.DoesNotContain("proxy-secret", (string)key.GetValue("proxy.password"));
                Assert.Equal("3", (string)key.GetValue("SettingsVersion"));
                Assert.Equal("old-resource", (string)key.GetValue("ResourceId"));
            }
        }

        [Fact]
        public void ServiceSignsInByItselfAndServesTheTrayProgramOverIpc()
        {
            SettingsScope.Store(c => { c.XmppLogin = "user@example.com"; c.XmppPassword = "secret"; c.RdpEnabled = true; });
            // RunFakeService starts the service inside the test process. The host fetched through
            // GetRemoteServiceHost is still a transparent proxy, so the calls go over remoting.
            Service.PatchcordService service = new Service.PatchcordService();
            service.RunFakeService();
            try
            {
                IServerServices host = ServicesHost.GetRemoteServiceHost();
                Assert.True(RemotingServices.IsTransparentProxy(host));
                IConnectServer server = host.GetConnectServer();
                Ui.PumpUntil(() => server.GetStateInformation().state == ConnectServerState.Connected);

                int updates = 0;
                server.StateUpdated += () => updates++;
                int from = Logging.GetGlobalLog().Length;
                // OnPowerEvent is protected on ServiceBase, so reflection calls it with
                // ResumeSuspend, as on a resume from suspend.
                typeof(ServiceBase).GetMethod("OnPowerEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(service, new object[] { PowerBroadcastStatus.ResumeSuspend });
                Ui.PumpUntil(() => server.GetStateInformation().state == ConnectServerState.Connected && updates >= 3);
                Assert.True(Logged(from, "Service resuming from suspend"));
                Assert.Equal("user@example.com", host.GetConfig().XmppLogin);
                server.Stop();
            }
            finally
            {
                service.Stop();
            }
            Assert.False(IpcUriPublisher.IsUriPublished());
        }
    }
}
