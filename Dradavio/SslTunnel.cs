using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Runtime.Remoting;
using System.Threading;
using Dradavio.Properties;


namespace Dradavio
{
    /// <summary>
    /// SslTunnel is a rudimentary SSL tunnel that allows us to implement
    /// VNC security.  It listens on a free loopback port for SSL connections
    /// and forwards all the traffic (after SSL handling) over to
    /// 127.0.0.1 on the forwarding port.
    /// </summary>
    public class SslTunnel
    {
        public int listeningPort;
        public int forwardingPort;
        public int actualListeningPort;
        public X509Certificate2 serverCertificate;
        protected TcpListener tcpListener;

        public SslTunnel(int fPort, X509Certificate2 serverCert)
        {
            forwardingPort = fPort;
            serverCertificate = serverCert;
        }
        protected void HandleClient(TcpClient client)
        {
            // This flag means the client still needs closing. It is cleared only after the tunnel
            // owns both streams.
            bool startedTunnel = true;
            TcpClient vncClient = null;

            Logging.Info("Tls: Starting new TLS instance");

            try
            {
                SslStream s1 = new SslStream(client.GetStream());
                // No client certificate is requested, and revocation is not checked. Only TLS 1.0
                // to 1.2 are accepted.
                s1.AuthenticateAsServer(serverCertificate,
                        false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);

                vncClient = new TcpClient();
                // The screen-sharing server is always reached on loopback. If it refuses the
                // connection, the SocketException handler below logs it.
                vncClient.Connect(new IPEndPoint(IPAddress.Loopback, forwardingPort));

                StreamTunnel tunnel = new StreamTunnel(
                        s1,
                        vncClient.GetStream());

                tunnel.Start();

                client.NoDelay = true;
                vncClient.NoDelay = true;

                startedTunnel = false;
            }
            catch (AuthenticationException e)
            {
                Logging.Error("Ssl authentication failed: {0}", e.Message);
            }
            catch (SocketException e)
            {
                Logging.Error("Unable to connect to SSL server on port {0}",
                        forwardingPort);
                Logging.Error("Socket Error: {0}", e.Message);
            }
            catch (IOException e)
            {
                Logging.Error("Could not read from SSL client socket: {0}",
                        e.Message);
            }

            // When any step above fails, the accepted client and the forwarding connection are
            // closed here so they do not stay half-open.
            if (startedTunnel)
            {
                try
                {
                    client.Close();
                    if (vncClient != null)
                        vncClient.Close();
                }
                catch (Exception)
                {
                    // Doesn't matter.
                }
            }
        }
        protected void StartListener()
        {
            try
            {
                while (true)
                {
                    TcpClient client = tcpListener.AcceptTcpClient();
                    // Each client gets its own thread because the TLS handshake and the connect
                    // both block and must not stall further accepts.
                    new Thread(() => HandleClient(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // 10004 -- Operation Interrupted means we closed the port.
                // ignore it.
            }
        }


        public void Start()
        {
            // Port 0 lets the OS pick a free port. The port it picked is read back into
            // actualListeningPort, and listeningPort is never set.
            tcpListener = new TcpListener(IPAddress.Loopback, 0);
            tcpListener.Start();
            actualListeningPort = ((IPEndPoint)
                    tcpListener.Server.LocalEndPoint).Port;
            Logging.Info("Tls: Initialized");

            // A background thread, so that the process can end while the tunnel still listens
            Thread t1 = new Thread(() => StartListener());
            t1.IsBackground = true;
            t1.Start();
        }
        public void Shutdown()
        {
            // The listener is swapped out before it is stopped, so a second Shutdown finds null
            // and does nothing. Stop makes AcceptTcpClient throw, which ends the listener thread.
            TcpListener listener = tcpListener;
            tcpListener = null;

            if (listener != null)
            {
                try
                {
                    listener.Stop();
                }
                catch (SocketException)
                {
                    // already closed.
                }
            }
        }
    }
}
