/*
 * Publishes the enabled RDP and VNC servers over mDNS under the computer's name, and withdraws
 * them again. StartPublish and Stop each withdraw whatever is registered before they act, and they
 * do so under a lock on the instance. Both raise StateUpdated only after that lock is released.
 * publishedTypes is the record of what Withdraw must unregister, which is why every registration
 * goes through Publish.
 */
using System;
using System.Collections.Generic;

namespace Dradavio
{
    /// <summary>
    /// Publishes the enabled RDP and VNC servers on the local network over mDNS, under the
    /// computer's name, while BonjourEnabled is set.
    /// </summary>
    public class BonjourPublisher : MarshalByRefObject, IBonjourPublisher
    {
        public const string RdpServiceType = "_rdp._tcp";
        public const string VncServiceType = "_rfb._tcp";

        public event BonjourPublisherUpdatedDelegate StateUpdated;

        MdnsResponder responder = new MdnsResponder();
        /// <summary>
        /// Holds the service types registered so far. Withdraw unregisters exactly these and then
        /// empties the list, so a second Withdraw does nothing.
        /// </summary>
        List<string> publishedTypes = new List<string>();
        object eventLock = new object();

        public void StartPublish()
        {
            lock (this)
            {
                // Withdrawing first lets StartPublish be called again after a settings change, and
                // the old registrations are removed before the new ones are made.
                Withdraw();

                // The settings are taken from a SharedConfig made at each start.
                SharedConfig config = new SharedConfig();

                if (!config.BonjourEnabled)
                {
                    SetState(BonjourPublisherState.Stopped, BonjourPublisherError.Disabled);
                }
                else
                {
                    try
                    {
                        if (config.RdpEnabled)
                            Publish(RdpServiceType, config.RdpPort);
                        if (config.VncEnabled)
                            Publish(VncServiceType, config.VncPort);

                        SetState(BonjourPublisherState.Started, BonjourPublisherError.None);
                    }
                    catch (MdnsResponderException x)
                    {
                        Logging.Error("mDNS publishing failed: {0}", x.Message);
                        // If RDP was registered and the VNC registration then throws, this removes
                        // the RDP registration too, so nothing stays published after a failure.
                        Withdraw();
                        SetState(BonjourPublisherState.Stopped, BonjourPublisherError.BonjourUnavailable);
                    }
                }
            }
            RaiseStateUpdated();
        }

        public void Stop()
        {
            lock (this)
            {
                Withdraw();
                SetState(BonjourPublisherState.Stopped, BonjourPublisherError.None);
            }
            RaiseStateUpdated();
        }

        void Publish(string serviceType, int port)
        {
            responder.Register(Environment.MachineName, serviceType, port);
            publishedTypes.Add(serviceType);
        }

        void Withdraw()
        {
            foreach (string serviceType in publishedTypes)
                responder.Unregister(Environment.MachineName, serviceType);
            publishedTypes.Clear();
        }

        /// <summary>
        /// Only logs the state and error; nothing is stored for callers.
        /// </summary>
        void SetState(BonjourPublisherState state, BonjourPublisherError error)
        {
            Logging.Info("mDNS publishing {0} ({1})", state, error);
        }

        void RaiseStateUpdated()
        {
            // This is called outside the instance lock. The delegate returned by
            // SafeInvokeRemotableEvent.Invoke replaces the event's handler list.
            lock (eventLock)
                StateUpdated = (BonjourPublisherUpdatedDelegate)SafeInvokeRemotableEvent.Invoke(StateUpdated, new object[0]);
        }
    }
}
