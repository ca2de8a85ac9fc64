using System;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace Dradavio
{
    /// <summary>
    /// Tunnels data between Stream 1 and Stream 2. Launches a thread
    /// for each direction.
    /// </summary>
    public class StreamTunnel
    {
        /// <summary>
        /// Creates a new tunnel for the given SslStream and raw Stream.
        /// </summary>
        public StreamTunnel(Stream s1, Stream s2)
        {
            stream1 = s1;
            stream2 = s2;
        }

        /// <summary>
        /// Closes both streams.
        /// </summary>
        private void CloseStreams()
        {
            Logging.Info("Tls: Closing instance");
            try
            {
                stream1.Close();
            }
            catch (ObjectDisposedException)
            {
            }

            try
            {
                stream2.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Reads data from the input stream and writes the result to the
        /// outpt stream
        /// </summary>
        private void Copy(Stream s1, Stream s2)
        {
            // Either direction ending closes both streams, which unblocks the other copy thread;
            // that thread then sees an IOException or ObjectDisposedException and exits.
            int bytes;
            byte[] buffer = new byte[65536];

            try
            {
                while (true)
                {
                    // Read blocks until data arrives. A return of 0 means the peer closed its
                    // side, so that is the only normal way out of the loop.
                    bytes = s1.Read(buffer, 0, buffer.Length);
                    if (bytes == 0)
                    {
                        CloseStreams();
                        break;
                    }
                    s2.Write(buffer, 0, bytes);
                    // Flush after every chunk so that small interactive messages are not held in
                    // any buffering layer between the streams.
                    s2.Flush();
                }
            }
            catch (SocketException)
            {
                CloseStreams();
            }
            catch (IOException)
            {
                CloseStreams();
            }
            catch (AggregateException)
            {
                // Mono's SslStream.Read and Write report their errors wrapped in an
                // AggregateException, such as the stream being closed by the other copy thread.
                CloseStreams();
            }
            catch (ObjectDisposedException)
            {
            }

        }

        /// <summary>
        /// Starts the two tunnel threads.
        /// </summary>
        public void Start()
        {
            // Two threads are needed because each copy loop blocks in Read. They are background
            // threads, so an open tunnel does not keep the process alive once the program exits.
            Thread t1 = new Thread(() => Copy(stream1, stream2));
            t1.IsBackground = true;
            t1.Start();

            Thread t2 = new Thread(() => Copy(stream2, stream1));
            t2.IsBackground = true;
            t2.Start();
        }

        /// <summary>
        /// Stops the tunnel and closes the streams.
        /// </summary>
        public void Stop()
        {
            // Closing the streams makes both copy threads leave their blocking Read.
            CloseStreams();
        }

        private Stream stream1;
        private Stream stream2;
    }
}
