// STAND-IN, not part of this project. The tray program starts separate programs from its own
// folder: the setup wizard (JumpWizard.exe, with "vnc" or "resetpassword" or nothing), the viewer
// (JumpWinClient.exe) and the updater (JumpUpdater.exe /silent). Those programs are not to be had
// here, so this one program is copied into the tray program's output folder under those three
// names. It does nothing but tell which of them was started with which arguments: it prints
// "<its file name> started with: <args>" and appends that line, with a timestamp, to
// launched-programs.log in its own folder.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

static class LaunchedProgram
{
    static void Main(string[] args)
    {
        // The entry assembly's Location is the renamed file that was started. Under Mono, started as
        // "<dir>\Name.exe" (as the tray program does), it keeps that backslash: make it a separator.
        string path = Assembly.GetEntryAssembly().Location.Replace('\\', Path.DirectorySeparatorChar);
        string line = Path.GetFileName(path) + " started with: "
            + (args.Length == 0 ? "(no arguments)" : string.Join(" ", args));
        Console.WriteLine(line);

        string log = Path.Combine(Path.GetDirectoryName(path), "launched-programs.log");
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                File.AppendAllText(log, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + line + Environment.NewLine);
                return;
            }
            catch (IOException) when (attempt < 20)
            {
                Thread.Sleep(50); // another stand-in is writing the log just now
            }
        }
    }
}
