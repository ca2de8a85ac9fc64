/*
 * Launches the updater program that sits beside the entry assembly with a silent flag. It runs
 * once right away and then every 24 hours from a thread-pool timer, and any launch failure is
 * ignored.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using System.IO;

namespace Dradavio
{
    public class UpdateCheck
    {
        public struct UpdateInfo
        {
            public string LatestVersion;
        }

        /// <summary>
        /// Kept in a field so the timer stays referenced; a timer with no references can be
        /// collected and stop firing.
        /// </summary>
        Timer updateCheckTimer;

        public UpdateCheck()
        {
            TimeSpan dueTime = new TimeSpan(0, 0, 0); // Start immediately
            TimeSpan repeatInterval = new TimeSpan(24, 0, 0); // Do it once a day

            updateCheckTimer = new Timer(new TimerCallback(UpdateCheckTimerCallback), null, dueTime, repeatInterval);
        }

        protected void UpdateCheckTimerCallback(Object unused)
        {
            string target = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            try
            {
                Process.Start(target + "\\JumpUpdater.exe", "/silent");
            }
            catch(Exception) {}
        }
    }
}
