using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace Dradavio
{
    class ProcessTools
    {
        // Kills all instances on the system of this assembly's exe (case insensitive)
        // outside of this process
        public static int KillProcess(string exeName)
        {
            int count = 0;

            // Don't just use Assembly.GetEntryAssembly().Location because this
            // might be running as a MarshalByRef service
            string exeFilename = Path.GetFileName(Assembly.GetExecutingAssembly().Location).ToLower();

            Process[] procs = Process.GetProcesses();

            foreach (Process proc in procs)
            {
                try
                {
                    if (proc.Id != Process.GetCurrentProcess().Id &&
                        proc.MainModule.ModuleName.ToLower() == exeFilename)
                    {
                        proc.Kill();
                        count++;
                    }
                }
                catch (Win32Exception) {}
            }

            return count;
        }
    }
}
