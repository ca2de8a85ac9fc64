/*
 * Contract for reading the whole log and for adding or removing update callbacks.
 */
namespace Dradavio
{
    public interface ILogRetriever
    {
        void AddListener(Logging.LogUpdateDelgate del);
        void RemoveListener(Logging.LogUpdateDelgate del);
        Logging.LogEntry[] GetLog();
    }
}
