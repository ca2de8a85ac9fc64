using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace JumpCommon
{
    /// <summary>
    /// Checks on the local VNC server.
    /// </summary>
    public static class VncTools
    {
        private const int ConnectTimeoutInMs = 2000;
        private const int ReadTimeoutInMs = 2000;

        /// <summary>
        /// A VNC server greets first with exactly 12 bytes, for example "RFB 003.008\n".
        /// </summary>
        private const int GreetingLength = 12;
        private static readonly Regex Greeting = new Regex(@"^RFB \d{3}\.\d{3}\n$");

        /// <summary>
        /// Connects to 127.0.0.1 on <paramref name="port"/> and tells whether a VNC server greets
        /// there. Blocks for up to the connect timeout plus the read timeout; false on any failure.
        /// </summary>
        public static bool BlockingIsVncServerListening(int port)
        {
            try
            {
                using (TcpClient client = new TcpClient(AddressFamily.InterNetwork))
                {
                    IAsyncResult connecting = client.BeginConnect(IPAddress.Loopback, port, null, null);
                    if (!connecting.AsyncWaitHandle.WaitOne(ConnectTimeoutInMs))
                    {
                        return false;
                    }
                    client.EndConnect(connecting);

                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = ReadTimeoutInMs;

                    byte[] greeting = new byte[GreetingLength];
                    int received = 0;
                    while (received < GreetingLength)
                    {
                        int count = stream.Read(greeting, received, GreetingLength - received);
                        if (count == 0)
                        {
                            return false;  // closed before the greeting was complete
                        }
                        received += count;
                    }

                    return Greeting.IsMatch(Encoding.ASCII.GetString(greeting));
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
