/*
 * Joins processes through .NET remoting over IPC. ServicesHost bundles the connect server, the
 * Bonjour publisher, the log retriever and the config behind IServerServices. Callers get it
 * either as a new in-process object or as a remote proxy. IpcUriPublisher stores and reads the IPC
 * URI in the registry, and GetRemoteServiceHost polls that value before it activates a proxy.
 * SafeInvokeRemotableEvent calls event handlers one at a time and drops those whose remote end
 * fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

using Dradavio;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using DradavioWrapper;
using Microsoft.Win32;
using System.Threading;

namespace Dradavio
{
    /// <summary>
    /// Forwards each call to the static Logging class. Deriving from MarshalByRefObject lets other
    /// processes reach it by reference.
    /// </summary>
    public class LogRetriever : MarshalByRefObject, ILogRetriever
    {
        public void AddListener(Logging.LogUpdateDelgate del)
        {
            Logging.AddListener(del);
        }

        public void RemoveListener(Logging.LogUpdateDelgate del)
        {
            Logging.RemoveListener(del);
        }

        public Logging.LogEntry[] GetLog()
        {
            return Logging.GetGlobalLog();
        }
    }

    public class ServicesHost : MarshalByRefObject, IServerServices
    {
        Server connectServer = new Server();
        BonjourPublisher bonjourPublisher = new BonjourPublisher();
        LogRetriever log = new LogRetriever();
        /// <summary>
        /// The subclass reports the password only as a placeholder or an empty string, so callers
        /// of GetConfig never read the real one.
        /// </summary>
        SharedConfig config = new SharedConfigWithNonReadablePassword();

        public ILogRetriever GetLoggingService()
        {
            return log;
        }

        public IConnectServer GetConnectServer()
        {
            return connectServer;
        }

        public IBonjourPublisher GetBonjourPublisher()
        {
            return bonjourPublisher;
        }

        public SharedConfig GetConfig()
        {
            // Reloads from the registry on every call so the caller sees settings saved since the
            // last call. The same instance is returned each time.
            config.Load();
            return config;
        }

        public static IServerServices GetRemoteServiceHost()
        {
            try
            {
                // A long lease keeps remote objects from being collected while idle. The lease can
                // be set only once per AppDomain, so later calls end in the catch.
                LifetimeServices.LeaseTime = TimeSpan.FromDays(10000);
            }
            catch (RemotingException)
            {
                // Lease was set already
            }

            BinaryClientFormatterSinkProvider clientFormatterProvider = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverFormatterProvider = new BinaryServerFormatterSinkProvider();
            // The Full filter level lets the server side deserialize object references and
            // delegates that clients pass in, such as LogView's listener.
            serverFormatterProvider.TypeFilterLevel = TypeFilterLevel.Full;

            IDictionary dict = new Hashtable();

            // Only the local SYSTEM account is authorized to connect to this process's side of the
            // channel.
            dict["authorizedGroup"] = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).ToString();
            // A fresh GUID gives each process its own port name, so several processes can register
            // channels at the same time.
            dict["portName"] = Guid.NewGuid().ToString();
            dict["typeFilterLevel"] = TypeFilterLevel.Full;

            try
            {
               ChannelServices.RegisterChannel(new IpcChannel(dict, clientFormatterProvider, serverFormatterProvider), false);
            }
            catch (RemotingException)
            {
                // It's probably already been registered
            }

            // The loop polls every 100 ms, but only while Environment.TickCount, read as unsigned,
            // is under 600000 ms, which is the first ten minutes after the system starts. A
            // published URI whose activation throws is tried again. After that window, the code
            // below makes a single attempt.
            while ((uint)Environment.TickCount < 600000)
            {
                System.Threading.Thread.Sleep(100);
                if (!IpcUriPublisher.IsUriPublished())
                    continue;

                try
                {
                    return (IServerServices)Activator.GetObject(typeof(IServerServices), IpcUriPublisher.GetPublishedUri());
                }
                catch (RemotingException)
                {
                    continue;
                }
            }

            // This might happen if the service host ran or started and finished quickly before we
            // got the chance to fetch the URI, so try again just in case
            if (!IpcUriPublisher.IsUriPublished())
                throw new NoIpcUriPublished("IPC Uri was not published");
                
            // GetObject only builds a proxy here, so a host that has gone away shows up on the
            // first call made through it.
            return (IServerServices)Activator.GetObject(typeof(IServerServices), IpcUriPublisher.GetPublishedUri());
        }

        public static IServerServices GetLocalServiceHost()
        {
            return new ServicesHost();
        }

        /// <summary>
        /// True gives an in-process host with its own Server and publisher; false gives a proxy to
        /// the host process.
        /// </summary>
        public static IServerServices GetServiceHost(bool noRemoteService)
        {
            if (noRemoteService)
                return ServicesHost.GetLocalServiceHost();
            else
                return ServicesHost.GetRemoteServiceHost();
        }
    }    

    /// <summary>
    /// The returned delegate is meant to be stored back into the event field. For example, with
    /// handlers A, B and C where B's remote end is gone, the result is A+C.
    /// </summary>
    public class SafeInvokeRemotableEvent
    {
        // This will call the given event delegate with the given arguments, and will only
        // invoke those that don't throw a connexion remoting exception and will return a new
        // event delegate from the list of the view ones that didn't throw the exception.
        // This makes it possible to have a remotable event that's resilient against crashing views
        public static Delegate Invoke(Delegate del, object[] args)
        {
            List<Delegate> Invoked = new List<Delegate>();

            if (del != null)
            {
                // Handlers are invoked one at a time so a dead remote listener doesn't stop the
                // others. DynamicInvoke wraps any exception a handler throws in
                // TargetInvocationException.
                foreach (Delegate handler in del.GetInvocationList())
                {
                    try
                    {
                        handler.DynamicInvoke(args);
                        Invoked.Add(handler);
                    }
                    catch (System.Reflection.TargetInvocationException x)
                    {
                        // Any exception other than a remoting one propagates, and the handlers
                        // after it are not called.
                        if (!(x.InnerException is RemotingException))
                        {
                            throw;
                        }
                        else
                        {
                            Logging.ErrorNoUpdateInvoke("Caught remoting exception when invoking callback: {0}", x.InnerException);
                        }
                    }
                }

                // Delegate.Combine of an empty array returns null, so if every handler failed the
                // event becomes null.
                return Delegate.Combine(Invoked.ToArray());
            }
            else
            {
                // Prevents a lot of event code from being littered with null checks
                return null;
            }
        }
    }

    [Serializable]
    public class NoIpcUriPublished : Exception
    {
        public NoIpcUriPublished(string message)
            : base(message)
        {
        }
    }

    public class IpcUriPublisher
    {
        /// <summary>
        /// When true, the URI is kept under HKEY_CURRENT_USER instead of HKEY_LOCAL_MACHINE. The
        /// publisher and the reader must agree, or GetRemoteServiceHost never finds the URI.
        /// </summary>
        public static bool runningAsCurrentUser = false;

        public static RegistryKey GetRootKey()
        {
            return runningAsCurrentUser ? Registry.CurrentUser : Registry.LocalMachine;
        }

        public static void Publish(string uri)
        {
            try
            {
                // CreateSubKey opens the key or creates it. Writing under LocalMachine without
                // rights is logged here rather than thrown.
                using (RegistryKey key = GetRootKey().CreateSubKey(SharedConfig.RegSubPath))
                    key.SetValue("IpcUri", uri, RegistryValueKind.String);
            }
            catch (UnauthorizedAccessException)
            {
                Logging.Error("Could not publish IPC uri");
            }
        }

        public static void Unpublish()
        {
            try
            {
                using (RegistryKey key = GetRootKey().CreateSubKey(SharedConfig.RegSubPath))
                {
                    // DeleteValue throws ArgumentException when the value is absent. That is
                    // caught below, so unpublishing with nothing published does nothing.
                    key.DeleteValue("IpcUri");
                    // Written at once: under Mono a change is otherwise saved only seconds later, after
                    // a stopping service has exited
                    key.Flush();
                }
            }
            catch (ArgumentException)
            {
            }
            catch (UnauthorizedAccessException)
            {
                Logging.Error("Could not unpublish IPC uri");
            }
        }

        public static string GetPublishedUri()
        {
            using (RegistryKey key = GetRootKey().OpenSubKey(SharedConfig.RegSubPath))
            {
                // OpenSubKey returns null for a missing key, and GetValue returns null for a
                // missing value.
                if (key == null)
                    return null;
                return (string)key.GetValue("IpcUri");
            }
        }

        public static bool IsUriPublished()
        {
            string uri = GetPublishedUri();
            // An empty string counts as not published.
            return uri != null && uri != "";
        }
    }
}
