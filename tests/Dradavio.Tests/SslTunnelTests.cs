/*
 * Checks the TLS tunnel that carries a viewer's connection through to a local VNC listener. The
 * SslTunnelTests constructor stores settings with VNC on a loopback listener and starts the
 * connect server. It then finds the directory port in the sign-on log line. Each test connects a
 * viewer there and sends type byte 1. It either completes TLS and checks that bytes pass both
 * ways, or sends non-TLS bytes and waits for the failure to be logged. SslTunnelExitTests runs the
 * tunnel in a separate csharp process and requires that process to end while a viewer is
 * connected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Dradavio.Tests
{
    /// <summary>
    /// Tests that write the program's settings in the user's registry; they run one after another.
    /// </summary>
    [CollectionDefinition("Registry")]
    public class RegistryCollection { }

    /// <summary>
    /// The connect server signs in with VNC enabled; a viewer asks the directory stand-in for type 1.
    /// </summary>
    [Collection("Registry")]
    public class SslTunnelTests : IDisposable
    {
        /// <summary>
        /// The login goes into the regex at 45 as it stands, so its dots match any character there,
        /// including themselves.
        /// </summary>
        const string Login = "ssltunnel-test@example.com";
        /// <summary>
        /// Field initializers run before the constructor body, so the registry values are already
        /// emptied when Store writes the test settings.
        /// </summary>
        readonly SettingsScope settings = new SettingsScope();
        /// <summary>
        /// Port 0 lets the system pick a free port; it is read back from LocalEndpoint once the
        /// listener has started.
        /// </summary>
        readonly TcpListener vnc = new TcpListener(IPAddress.Loopback, 0);
        readonly Server server = new Server();
        readonly int directoryPort;

        public SslTunnelTests()
        {
            vnc.Start();
            SettingsScope.Store(c => { c.XmppLogin = Login; c.XmppPassword = "secret"; c.VncEnabled = true;
                                       c.VncPort = ((IPEndPoint)vnc.LocalEndpoint).Port; });

            // Only log entries added after this count are scanned, so an older sign-on line cannot
            // supply a stale port.
            int logged = Logging.GetGlobalLog().Length;
            server.StartConnect();
            // Polls up to 100 times with 100 ms between scans, about ten seconds, and stops as
            // soon as a port has been parsed.
            for (int i = 0; i < 100 && directoryPort == 0; i++, Thread.Sleep(100))
                foreach (Logging.LogEntry entry in Logging.GetGlobalLog().Skip(logged))
                {
                    Match m = Regex.Match(entry.message, "Signed on as " + Login + @"/.*127\.0\.0\.1:(\d+)");
                    if (m.Success)
                        directoryPort = int.Parse(m.Groups[1].Value);
                }
            // A constructor that throws leaves no instance for xUnit to dispose, so the server,
            // listener and registry are cleaned up here before the assertion fails.
            if (directoryPort == 0)
                Dispose();
            Assert.NotEqual(0, directoryPort);
        }

        public void Dispose()
        {
            server.Stop();
            vnc.Stop();
            settings.Dispose();
        }

        /// <summary>
        /// Writes the single byte 1 to pick the tunnel type; the 10 s receive timeout turns a
        /// silent peer into an error instead of a hang.
        /// </summary>
        TcpClient Viewer()
        {
            var viewer = new TcpClient("127.0.0.1", directoryPort) { ReceiveTimeout = 10000 };
            viewer.GetStream().WriteByte(1);
            return viewer;
        }

        /// <summary>
        /// Loops until count bytes have arrived, since Read may return fewer; for example 12
        /// requested may come as 5 then 7. A return of 0 means the peer closed, which fails the
        /// test.
        /// </summary>
        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                Assert.True((n = stream.Read(buffer, read, count - read)) > 0, "closed early");
            return buffer;
        }

        [Fact]
        public void AViewerCompletesTheHandshakeAndReachesTheVncServer()
        {
            // The callback returns true for any certificate and any error, so the handshake
            // succeeds whatever certificate the tunnel presents.
            using (TcpClient viewer = Viewer())
            using (var tls = new SslStream(viewer.GetStream(), false, (s, c, chain, errors) => true))
            {
                tls.AuthenticateAsClient("Dradavio");
                // Poll takes microseconds, so this waits up to 10 s for a pending connection;
                // AcceptTcpClient then returns at once instead of blocking.
                Assert.True(vnc.Server.Poll(10000000, SelectMode.SelectRead), "the VNC server was not reached");
                using (TcpClient local = vnc.AcceptTcpClient())
                {
                    local.ReceiveTimeout = 10000;
                    // The local side writes this 12-byte version string in plain text, and it must
                    // come out of the TLS stream unchanged.
                    byte[] hello = Encoding.ASCII.GetBytes("RFB 003.008\n");
                    local.GetStream().Write(hello, 0, hello.Length);
                    Assert.Equal(hello, ReadExactly(tls, hello.Length));

                    tls.Write(new byte[] { 1, 2, 3 });
                    tls.Flush();
                    Assert.Equal(new byte[] { 1, 2, 3 }, ReadExactly(local.GetStream(), 3));
                }
            }
        }

        [Fact]
        public void AFailedHandshakeIsLoggedAndTheViewerIsClosed()
        {
            // Marks where this test's log entries begin.
            int logged = Logging.GetGlobalLog().Length;
            using (TcpClient viewer = Viewer())
            {
                byte[] garbage = Encoding.ASCII.GetBytes("this is not a TLS hello\r\n\r\n");
                viewer.GetStream().Write(garbage, 0, garbage.Length);
                var buffer = new byte[256];
                try
                {
                    // An alert may come first; then the connection ends
                    while (viewer.GetStream().Read(buffer, 0, buffer.Length) > 0) { }
                }
                catch (IOException e)
                {
                    // A reset reaches the caller as an IOException wrapping a SocketException; any
                    // other error fails, and its text becomes the message.
                    var reason = e.InnerException as SocketException;
                    Assert.True(reason != null && reason.SocketErrorCode == SocketError.ConnectionReset, e.ToString());
                }
            }
            // The viewer may see the close just before the error is logged
            Func<bool> failed = () => Logging.GetGlobalLog().Skip(logged).Any(e => e.type == Logging.LogEntryType.Error &&
                (e.message.StartsWith("Ssl authentication failed") || e.message.StartsWith("Could not read from SSL client")));
            // Waits up to about ten seconds for either error message to be logged.
            for (int i = 0; i < 100 && !failed(); i++)
                Thread.Sleep(100);
            Assert.True(failed(), "no handshake failure logged");
            // After a failed handshake the tunnel must not have opened a connection to the VNC
            // listener.
            Assert.False(vnc.Pending());
        }
    }
    /// <summary>
    /// A program whose Main has returned ends, though the tunnel still listens and a viewer is connected.
    /// </summary>
    public class SslTunnelExitTests
    {
        /// <summary>
        /// Script for the csharp shell. It starts a VNC listener, a tunnel with
        /// ServerCertificate.pfx, a viewer that completes TLS, and accepts the forwarded
        /// connection. It prints "connected" and ends with all of them still open.
        /// </summary>
        const string Script = @"
using System.Net; using System.Net.Sockets; using System.Net.Security; using System.Security.Cryptography.X509Certificates;
var vnc = new TcpListener(IPAddress.Loopback, 0); vnc.Start();
var tunnel = new Dradavio.SslTunnel(((IPEndPoint)vnc.LocalEndpoint).Port, new X509Certificate2(""ServerCertificate.pfx"", """"));
tunnel.Start();
var viewer = new SslStream(new TcpClient(""127.0.0.1"", tunnel.actualListeningPort).GetStream(), false, (a, b, c, d) => true);
viewer.AuthenticateAsClient(""Dradavio"");
vnc.AcceptTcpClient();
print(""connected"");
";

        [Fact]
        public void TheProcessEndsWhileAViewerIsConnected()
        {
            string script = Path.GetTempFileName();
            File.WriteAllText(script, Script);
            // The base directory as working directory lets the relative Dradavio.exe and
            // ServerCertificate.pfx resolve to the test output.
            var start = new ProcessStartInfo("csharp", "-r:Dradavio.exe " + script)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process program = Process.Start(start))
            {
                // Gives the process 15 s to end; one that still runs is killed so it does not
                // outlive the test.
                bool ended = program.WaitForExit(15000);
                if (!ended)
                    program.Kill();
                File.Delete(script);
                // Output is read after the exit or kill. "connected" proves the script reached its
                // end before the check of whether the process ended.
                Assert.Contains("connected", program.StandardOutput.ReadToEnd());
                Assert.True(ended, "the process still runs");
            }
        }
    }
}
