/*
 * Starts the tray application. Main turns on visual styles, and ProcessCommandLineArgs reduces the
 * command line to three flags. LaunchTrayApp then builds MainView with those flags and runs its
 * message loop only when the form's ShouldRunThisInstance allows it. A remoting failure along the
 * way is shown to the user as a service error instead of ending the process with an exception.
 */
using System;
using System.Security.Principal;
using System.Windows.Forms;
using JumpCommon;

namespace Dradavio
{
    static class Program
    {
        private const string INSTALLED_SERVICE_NAME = "Jump Desktop Service";
        private const string OOBE_ARGUMENT = "oobe";
        private const string NOSERVICE_ARGUMENT = "noservice";
        private const string AUTORUN_ARGUMENT = "autorun";
        private const string AUTORUN_ARGUMENT_OLD = "autorun";

        #region Private Methods

        /// <summary>
        /// Application.Run blocks this thread until mainForm closes. When ShouldRunThisInstance
        /// returns false, the method returns at once and the process ends without showing a form.
        /// </summary>
        static private void LaunchTrayApp(bool noService, bool oobe, bool launchedFromAutorun)
        {
            try
            {
                MainView mainForm = new MainView(noService, oobe, launchedFromAutorun);

                if (mainForm.ShouldRunThisInstance())
                {
                    Application.Run(mainForm);
                }
            }
            catch (Exception e)
            {
                // We look for these specific exceptions
                // because they may indicate that the service is not
                // running -OR- a lot of hardware/Windows configuration
                // issues.

                if ((e is System.Runtime.Remoting.RemotingException) ||
                     (e is NoIpcUriPublished))
                {
                    // The service name fills the format placeholder in the resource text, so the
                    // message names the Windows service to check.
                    string message = String.Format(Dradavio.Properties.Resources.StringServiceErrorHelp,INSTALLED_SERVICE_NAME);

                    message += "\r\n\r\n" + Dradavio.Properties.Resources.StringErrorDetails +
                        "\r\n" + e.Message;

                    MessageBox.Show(message,
                        "Jump Desktop", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;  // allow program to exit cleanly;
                }

                // Any other exception is rethrown with its original stack trace.
                throw;
            }
        }

        static private void ProcessCommandLineArgs()
        {
            string[] args = Environment.GetCommandLineArgs();

            Boolean noService = false;
            Boolean oobe = false;
            Boolean launchedFromAutorun = false;

            // Each argument is matched as a substring and sets at most one flag, tested in this
            // order. For example, an argument "oobe-noservice" sets only oobe.
            foreach (string arg in args)
            {
                string argLower = arg.ToLower();

                if (arg.Contains(OOBE_ARGUMENT))
                {
                    oobe = true;
                }
                else if (arg.Contains(NOSERVICE_ARGUMENT))
                {
                    noService = true;
                }
                else if (arg.Contains(AUTORUN_ARGUMENT))
                {
                    launchedFromAutorun = true;
                }
                else if (argLower.Contains(AUTORUN_ARGUMENT_OLD))
                {
                    launchedFromAutorun = true;
                }
                else
                {
                    // Unknown argument.  Ignore.
                }
            }

            LaunchTrayApp(noService, oobe, launchedFromAutorun);
        }

        #endregion

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread. Both Application
        /// settings must be applied before any window is created, which is why they come before
        /// argument processing.
        /// </summary>
        [STAThread]
        static private void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            ProcessCommandLineArgs();
        }
    }
}
