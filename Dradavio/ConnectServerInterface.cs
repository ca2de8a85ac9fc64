using System;
using Dradavio;

namespace Dradavio
{
    /// <summary>
    /// Carries no data; listeners call GetStateInformation to read the current state.
    /// </summary>
    public delegate void ConnectServerStateUpdatedDelegate();

    /// <summary>
    /// Only Connecting comes before a first connection; Disconnected implies an earlier Connected.
    /// </summary>
    public enum ConnectServerState
    {
        Connecting,     // after sign-in, while the server is trying to connect or sign in
        Connected,      // when the server first connects
        Disconnected    // if the server disconnects after previously connecting
    }

    /// <summary>
    /// Reported alongside the state; CredsUnavailable means a new sign-in is needed, while
    /// BadCredentials means the server rejected them.
    /// </summary>
    public enum ConnectServerError
    {
        None,               // no reason to care
        CredsUnavailable,   // user needs to sign in again
        BadCredentials,     // credentials couldn't be verified with the server
        SocketError,        // a socket error occured
        GeneralError        // shouldn't normally happen, check logs
    }

    /// <summary>
    /// The connect server's state, with the reason for a disconnection and the directory's own
    /// code for a general error.
    /// </summary>
    [Serializable]
    public struct ConnectServerStateInfo
    {
        public ConnectServerState state;
        public ConnectServerError error;
        public int subError;
    }

    /// <summary>
    /// StartConnect and Stop follow sign-in and sign-off, and StateUpdated fires on any change.
    /// </summary>
    public interface IConnectServer
    {
        /// <summary>
        /// Event that triggers when the server state info changes. It is a good idea to use this event to update UI that tells the user the server's status.
        /// </summary>
        event ConnectServerStateUpdatedDelegate StateUpdated;

        /// <summary>
        /// Returns a structure containing state info such as connection status
        /// </summary>
        ConnectServerStateInfo GetStateInformation();

        /// <summary>
        /// Called when the user signs in, this function tries to connect and authenticate to the central directory.
        /// </summary>
        void StartConnect();

        /// <summary>
        /// Called when the user signs off, this function disconnects from the server.
        /// </summary>
        void Stop();

        /// <summary>
        /// Returns the information needed to set up a web proxy for connections to the central directory.
        /// </summary>
        ProxyInfo GetAutoProxyInfo();
    }
}
