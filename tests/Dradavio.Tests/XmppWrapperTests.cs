/*
 * Exercises DradavioWrapper.XmppWrapper directly. Its callbacks push short strings into a
 * BlockingCollection, and Take waits up to 10 s for each one, so events are checked in the order
 * they arrive. The first test signs on with one RDP tunnel aimed at a loopback listener. It takes
 * the directory port from a log line and connects as a viewer sending the RDP type byte. It then
 * checks the tunnel-request event, bytes flowing to the viewer, and a clean close. The second test
 * expects an empty login to end with a missing-username close.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using DradavioWrapper;
using Xunit;

namespace Dradavio.Tests
{
    public class XmppWrapperTests
    {
        static readonly XmppWrapper.ProxyInfo NoProxy = new XmppWrapper.ProxyInfo { type = XmppWrapper.ProxyType.None };

        /// <summary>
        /// Fails with "no event arrived" if nothing comes within 10 s; otherwise it returns the
        /// oldest event.
        /// </summary>
        static T Take<T>(BlockingCollection<T> events)
        {
            T item;
            Assert.True(events.TryTake(out item, 10000), "no event arrived");
            return item;
        }

        [Fact]
        public void ViewerReachesTheLocalRdpServerThroughTheTunnel()
        {
            var rdp = new TcpListener(IPAddress.Loopback, 0);
            rdp.Start();
            var events = new BlockingCollection<string>();
            // Set from the OnLog callback; every log line with a loopback address overwrites it,
            // so the last match seen before sign-on is used.
            int directoryPort = 0;

            using (var wrapper = new XmppWrapper())
            {
                wrapper.OnSignOn += () => events.Add("signon");
                wrapper.OnClose += (reason, error) => events.Add("close " + reason);
                wrapper.OnTunnelRequest += type => events.Add("tunnel " + type);
                wrapper.OnLog += (log, input) =>
                {
                    Match m = Regex.Match(log, @"127\.0\.0\.1:(\d+)");
                    if (m.Success)
                        directoryPort = int.Parse(m.Groups[1].Value);
                };

                // The single tunnel maps the RDP server type to the loopback listener's address
                // and port.
                wrapper.Start("user@example.com", "secret", XmppWrapper.GenerateUniqueServerResource(), NoProxy, new[] {
                    new XmppWrapper.TunnelInfo { serverType = XmppWrapper.XmppServerType.XmppServerRdp, addr = "127.0.0.1", port = ((IPEndPoint)rdp.LocalEndpoint).Port }
                });
                // The viewer connects only after sign-on, when the port has been logged.
                Assert.Equal("signon", Take(events));

                using (var viewer = new TcpClient("127.0.0.1", directoryPort))
                {
                    // The first byte the viewer sends picks the tunnel type, here the RDP value.
                    viewer.GetStream().WriteByte((byte)XmppWrapper.XmppServerType.XmppServerRdp);
                    using (TcpClient server = rdp.AcceptTcpClient())
                    {
                        // The tunnel request is reported once the tunnel has connected to the RDP
                        // listener.
                        Assert.Equal("tunnel XmppServerRdp", Take(events));
                        server.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                        var buffer = new byte[3];
                        viewer.ReceiveTimeout = 10000;
                        int read = 0;
                        while (read < 3)
                            read += viewer.GetStream().Read(buffer, read, 3 - read);
                        Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
                    }
                }

                // A requested stop is expected to close with ERROR_NONE.
                wrapper.Stop();
                Assert.Equal("close ERROR_NONE", Take(events));
            }
            rdp.Stop();
        }

        [Fact]
        public void EmptyLoginClosesWithMissingUsername()
        {
            var events = new BlockingCollection<string>();
            using (var wrapper = new XmppWrapper())
            {
                wrapper.OnSignOn += () => events.Add("signon");
                wrapper.OnClose += (reason, error) => events.Add("close " + reason);
                // The empty login is rejected before any connection, and the close reason names
                // the missing username.
                wrapper.Start("", "secret", "resource", NoProxy, new XmppWrapper.TunnelInfo[0]);
                Assert.Equal("close ERROR_MISSING_USERNAME", Take(events));
            }
        }
    }
}
