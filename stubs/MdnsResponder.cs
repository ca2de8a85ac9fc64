// STAND-IN for the mDNS (DNS-SD) responder that publishes services on the local network. These
// machines run none, the served mDNS package can't be restored for net48 here, and a real one
// would multicast onto the network; so this plain stand-in, compiled into Dradavio.exe, keeps the
// registrations of this process in memory and logs them. It refuses what a responder refuses: an
// empty instance name, one longer than a DNS label (63 bytes), or a port outside 1..65535.
using System;
using System.Collections.Generic;
using System.Text;

namespace Dradavio
{
    public class MdnsResponderException : Exception
    {
        public MdnsResponderException(string message)
            : base(message)
        {
        }
    }

    public class MdnsResponder
    {
        static readonly Dictionary<string, int> registrations = new Dictionary<string, int>();

        static string FullName(string name, string serviceType)
        {
            return name + "." + serviceType + ".local.";
        }

        public void Register(string name, string serviceType, int port)
        {
            if (string.IsNullOrEmpty(name) || Encoding.UTF8.GetByteCount(name) > 63)
                throw new MdnsResponderException("Bad service name '" + name + "'");
            if (port < 1 || port > 65535)
                throw new MdnsResponderException("Bad port " + port + " for " + FullName(name, serviceType));

            lock (registrations)
                registrations[FullName(name, serviceType)] = port;
            Logging.Info("mDNS: registered {0} on port {1}", FullName(name, serviceType), port);
        }

        public void Unregister(string name, string serviceType)
        {
            bool removed;
            lock (registrations)
                removed = registrations.Remove(FullName(name, serviceType));
            if (removed)
                Logging.Info("mDNS: withdrew {0}", FullName(name, serviceType));
        }
    }
}
