using Dradavio;

namespace Dradavio
{
    /// <summary>
    /// Takes no arguments, so handlers must query the publisher again to learn the new state.
    /// </summary>
    public delegate void BonjourPublisherUpdatedDelegate();

    public enum BonjourPublisherState
    {
        Stopped,    // this class hasn't published any services
        Started     // this class has published services and has not yet failed
    }

    /// <summary>
    /// Kept apart from the state enum, so a stopped publisher can still carry a reason.
    /// </summary>
    public enum BonjourPublisherError
    {
        None,               // no reason to care about an error
        Disabled,           // service will be stopped
        BonjourUnavailable  // service publishing won't work
    }

    public interface IBonjourPublisher
    {
        event BonjourPublisherUpdatedDelegate StateUpdated;
        void StartPublish();
        void Stop();
    }
}
