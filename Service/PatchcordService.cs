/*
 * Hosts one object over a local IPC remoting channel and hands its URL to IpcUriPublisher. OnStart
 * clears any earlier URL, opens a channel that only the built-in Users group may use, registers
 * the host as a singleton, loads config, optionally starts connecting, then publishes the URL.
 * Stop only withdraws the URL. OnPowerEvent uses the host set in OnStart, so OnStart must run
 * first.
 */
using System;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.Security.Principal;
using System.ServiceProcess;
using Dradavio;

namespace Service {
	public class PatchcordService : ServiceBase {
		IContainer components;
		ServicesHost servicesHost;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		void InitializeComponent() {
			ServiceName = "Dradavio Service";
		}

		#endregion

		public PatchcordService()
		{
			InitializeComponent();
			CanShutdown = true;
			CanStop = true;
			CanHandlePowerEvent = true;
			ServiceName = "Jump Desktop Service";
		}

		protected override void OnStart(string[] args) {
			try {
				// Asks the service control manager for 120,000 ms, two minutes, so that a slow
				// start is allowed to finish.
				RequestAdditionalTime(120_000);
			} catch (NotImplementedException) {
				// Mono has no service control manager to ask for more time
			}
			Logging.Info("Starting service");

			IpcUriPublisher.Unpublish();

			// 10000 days, about 27 years, keeps remote objects from expiring while the service
			// runs.
			LifetimeServices.LeaseTime = TimeSpan.FromDays(10000);

			var clientProvider = new BinaryClientFormatterSinkProvider();
			var serverProvider = new BinaryServerFormatterSinkProvider();
			serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			var props = new System.Collections.Hashtable();
			props["authorizedGroup"] = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount)).ToString();
			props["typeFilterLevel"] = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			// A new GUID on each start gives a new port name, so clients must read the published
			// URL.
			props["portName"] = Guid.NewGuid().ToString();

			var channel = new IpcChannel(props, clientProvider, serverProvider);
			ChannelServices.RegisterChannel(channel, false);

			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServicesHost), "ServiceHost", WellKnownObjectMode.Singleton);
			var publishedUri = channel.GetUrlsForUri("ServiceHost")[0];
			// The object is fetched through its own URL, so this code and remote clients reach the
			// same singleton.
			servicesHost = (ServicesHost)Activator.GetObject(typeof(ServicesHost), publishedUri);

			servicesHost.GetConfig().Load();

			if (servicesHost.GetConfig().AutoConnectOnStart) {
				servicesHost.GetConnectServer().StartConnect();
				servicesHost.GetBonjourPublisher().StartPublish();
			}

			// This runs last, so clients see the URL only after config is loaded.
			IpcUriPublisher.Publish(publishedUri);
		}

		protected override void OnStop()
		{
			Logging.Info("Shutting down service");
			IpcUriPublisher.Unpublish();
		}

		protected override void OnShutdown()
		{
			OnStop();
		}

		protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
		{
			if (powerStatus == PowerBroadcastStatus.ResumeSuspend || powerStatus == PowerBroadcastStatus.ResumeCritical)
			{
				Logging.Info("Service resuming from suspend");
				if (servicesHost.GetConfig().AutoConnectOnStart) {
					// Stopping first ends the connection from before suspend, and then a new
					// connection starts.
					servicesHost.GetConnectServer().Stop();
					servicesHost.GetConnectServer().StartConnect();
				}
			}
			return true;
		}

		public void RunFakeService() {
			// OnStart ignores its arguments, so null lets it run outside the service control
			// manager.
			OnStart(null);
		}
	}
}
