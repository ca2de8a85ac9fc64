using System;
using System.Diagnostics;
using System.ComponentModel;

namespace Dradavio
{
    class ProcessTools
    {
        // Kills all instances on the system of the given exe (case insensitive)
        // outside of this process
        public static int KillProcess(string exeName)
        {
            int count = 0;

            // exeName must include the extension, as ModuleName does; "App.EXE" matches "app.exe".
            string exeFilename = exeName.ToLower();

            Process[] procs = Process.GetProcesses();

            foreach (Process proc in procs)
            {
                try
                {
                    // MainModule throws Win32Exception for processes this one cannot inspect;
                    // those are skipped and not counted.
                    if (proc.Id != Process.GetCurrentProcess().Id &&
                        proc.MainModule.ModuleName.ToLower() == exeFilename)
                    {
                        proc.Kill();
                        count++;
                    }
                }
                catch (Win32Exception) {}
                // The process exited after it was listed
                catch (InvalidOperationException) {}
                finally
                {
                    // Every Process from GetProcesses is disposed, killed or not.
                    proc.Dispose();
                }
            }

            return count;
        }
    }
}
