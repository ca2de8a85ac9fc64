/*
 * Runs PatchcordService under the service control manager, or directly as a fake service when the
 * first argument contains "fakeservice".
 */
#region Using Directives

using System;
using System.ServiceProcess;
using System.Threading;

#endregion

namespace Service {
	static class Program {
		static void Main() {
			var args = Environment.GetCommandLineArgs();
			if (args.Length >= 2 && args[1].ToLower().Contains("fakeservice")) {
				var service = new PatchcordService();
				service.RunFakeService();
				// This never returns, so the fake-service path never reaches ServiceBase.Run.
				Thread.Sleep(Timeout.Infinite);
			}


			var ServicesToRun = new ServiceBase[] { new PatchcordService() };
			ServiceBase.Run(ServicesToRun);
		}
	}
}
