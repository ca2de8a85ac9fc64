/*
 * One access point that hands out the logging, connect server, Bonjour publisher and shared
 * configuration.
 */
namespace Dradavio
{
    public interface IServerServices
    {
        ILogRetriever GetLoggingService();
        IConnectServer GetConnectServer();
        IBonjourPublisher GetBonjourPublisher();
        SharedConfig GetConfig();
    }
}
