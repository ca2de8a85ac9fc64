/*
 * Checks JumpCommon helpers against real loopback sockets and the real registry. The VNC check
 * meets a one-shot server that sends a chosen greeting, or a port with no listener. Each registry
 * test records what it will overwrite and puts it back or deletes it in a finally block. Sharing
 * the Registry collection with ServicesTests keeps xUnit from running these tests in parallel with
 * those.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using JumpCommon;
using Microsoft.Win32;
using Xunit;

namespace Dradavio.Tests
{
    public class JumpCommonVncCheckTests
    {
        /// <summary>
        /// Serves one connection on 127.0.0.1: sends <paramref name="reply"/> (if any) and keeps
        /// the socket open until the check is done. Returns what the check said.
        /// </summary>
        static bool CheckAgainst(byte[] reply)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var done = new ManualResetEvent(false);
            var server = new Thread(() =>
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    if (reply != null)
                        peer.GetStream().Write(reply, 0, reply.Length);
                    // A null reply writes nothing, so the check meets an open socket that never
                    // greets. The socket stays open until done is set, so the check never sees a
                    // close instead, and the 10-second cap ends the thread regardless.
                    done.WaitOne(10000);
                }
            });
            server.Start();
            try
            {
                return VncTools.BlockingIsVncServerListening(((IPEndPoint)listener.LocalEndpoint).Port);
            }
            finally
            {
                // Set has to come before Join; otherwise Join would sit out the full 10 seconds of
                // WaitOne.
                done.Set();
                server.Join();
                listener.Stop();
            }
        }

        [Fact]
        public void OnlyAServerThatGreetsWithAnRfbVersionCounts()
        {
            // A whole 12-byte version greeting ending in a newline counts. Silence, an SSH banner
            // and the greeting's first 9 bytes without the newline do not.
            Assert.True(CheckAgainst(Encoding.ASCII.GetBytes("RFB 003.008\n")));
            Assert.False(CheckAgainst(null));
            Assert.False(CheckAgainst(Encoding.ASCII.GetBytes("SSH-2.0-Open\r\n")));
            Assert.False(CheckAgainst(Encoding.ASCII.GetBytes("RFB 003.0")));
        }

        [Fact]
        public void AClosedPortIsNotAServer()
        {
            // Starting and at once stopping a listener leaves a loopback port that was free a
            // moment ago and now has no listener, so the connect is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.False(VncTools.BlockingIsVncServerListening(port));
        }
    }

    /// <summary>
    /// These tests write the machine's and the user's registry; they run one after another.
    /// </summary>
    [Collection("Registry")]
    public class JumpCommonRegistryTests
    {
        const string VncParentPath = @"Software\TightVNC";

        /// <summary>
        /// Writes the installed version into the machine key, creating the key if absent, after
        /// which IsInstalled must be true. The meta goes in as UTF-8 bytes and must parse; the
        /// result says whether it calls for an update.
        /// </summary>
        static bool RequiresUpdate(string installed, string meta)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TightVnc.RegistryKeyPath))
                key.SetValue(TightVnc.VersionValueName, installed);

            var vnc = new TightVnc();
            Assert.True(vnc.IsInstalled());
            IVncServerDownloadMeta parsed = vnc.ParseDownloadMeta(Encoding.UTF8.GetBytes(meta));
            Assert.NotNull(parsed);
            return vnc.RequiresUpdate(parsed);
        }

        [Fact]
        public void AnUpdateIsDueOnlyWhenTheMetaVersionIsNumericallyNewer()
        {
            // Records whether the parent key and the TightVNC key existed, and the old version
            // value, so the finally block can restore exactly that state.
            bool parentExisted = Registry.LocalMachine.OpenSubKey(VncParentPath) != null;
            RegistryKey existing = Registry.LocalMachine.OpenSubKey(TightVnc.RegistryKeyPath);
            object oldVersion = existing == null ? null : existing.GetValue(TightVnc.VersionValueName);
            try
            {
                Assert.True(RequiresUpdate("2.8.79", "version=2.8.81\n"));
                Assert.True(RequiresUpdate("2.8.9", "version=2.8.10"));
                Assert.True(RequiresUpdate("2.8", "version=2.8.0.1\r\n"));
                // These are not newer: an equal version, the same version with an extra .0 part,
                // and 2.9.9 against an installed 2.10.0, since 9 is less than 10 in the second
                // part.
                Assert.False(RequiresUpdate("2.8.81", "version=2.8.81"));
                Assert.False(RequiresUpdate("2.8.81", "version=2.8.81.0"));
                Assert.False(RequiresUpdate("2.10.0", "version=2.9.9"));
            }
            finally
            {
                if (!parentExisted)
                    Registry.LocalMachine.DeleteSubKeyTree(VncParentPath, false);
                else if (existing == null)
                    Registry.LocalMachine.DeleteSubKeyTree(TightVnc.RegistryKeyPath, false);
                else
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TightVnc.RegistryKeyPath))
                    {
                        if (oldVersion == null)
                            key.DeleteValue(TightVnc.VersionValueName, false);
                        else
                            key.SetValue(TightVnc.VersionValueName, oldVersion);
                    }
            }
        }

        [Fact]
        public void AMetaThatIsNotOneVersionLineIsRefused()
        {
            var vnc = new TightVnc();
            // Each of these is refused with null: no bytes, empty text, a version without the key,
            // an empty or non-numeric version, a number with no dot, two version lines, and a
            // valid line wrapped in other text.
            Assert.Null(vnc.ParseDownloadMeta(null));
            foreach (string bad in new[] { "", "2.8.81", "version=", "version=abc", "version=2",
                                           "version=2.8.81\nversion=3.0", "<html>version=2.8.81</html>" })
                Assert.Null(vnc.ParseDownloadMeta(Encoding.UTF8.GetBytes(bad)));
        }

        [Fact]
        public void TheRunEntryStartsThisProgramWithAutorunAndIsRemoved()
        {
            const string RunPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
            string name = "DradavioTest-" + Guid.NewGuid().ToString("N");
            try
            {
                Win32API.UpdateAutoRunKey(name, true);
                using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunPath))
                {
                    string value = (string)run.GetValue(name);
                    // Splitting the quoted path plus " autorun" on quotes gives an empty string,
                    // the path and " autorun". Index 1 is therefore the path, which must name an
                    // existing file.
                    Assert.Matches("^\"[^\"]+\" autorun$", value);
                    Assert.True(File.Exists(value.Split('"')[1]), value);
                }

                Win32API.UpdateAutoRunKey(name, false);
                using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunPath))
                    Assert.Null(run.GetValue(name));

                Win32API.UpdateAutoRunKey(name, false);  // removing a missing entry is fine
            }
            finally
            {
                // CreateSubKey opens Run writable, unlike the one-argument OpenSubKey used above.
                // DeleteValue with false ignores an entry that is already gone.
                using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunPath))
                    run.DeleteValue(name, false);
            }
        }

        [Fact]
        public void AMachineValueFallsBackToTheDefaultWhenMissingOrOfAnotherType()
        {
            string path = @"Software\DradavioTest-" + Guid.NewGuid().ToString("N");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
            {
                key.SetValue("RfbPort", 5901, RegistryValueKind.DWord);
                key.SetValue("Name", "5902");
            }
            try
            {
                // The DWORD 5901 comes back as an int. The string "5902" gives the default -1
                // although it would parse, and a missing value or a missing key gives -1 too.
                Assert.Equal(5901, (int)SafeRegistryAccess.GetValueFromLocalMachine(path, "RfbPort", typeof(int), -1));
                Assert.Equal(-1, (int)SafeRegistryAccess.GetValueFromLocalMachine(path, "Name", typeof(int), -1));
                Assert.Equal(-1, (int)SafeRegistryAccess.GetValueFromLocalMachine(path, "Missing", typeof(int), -1));
                Assert.Equal(-1, (int)SafeRegistryAccess.GetValueFromLocalMachine(path + @"\Missing", "RfbPort", typeof(int), -1));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(path, false);
            }
        }

        [Fact]
        public void RemindMeLaterHoldsThePromptBackForTheInterval()
        {
            // Opened writable, created if absent, and kept open for the lambdas below until the
            // finally block closes it. The old remind time is saved so it can be restored.
            RegistryKey settings = Registry.CurrentUser.CreateSubKey(VncUpdatePrompt.RegSubPath);
            object old = settings.GetValue(VncUpdatePrompt.LastRemindValueName);
            // The tests project does not reference WinForms, so the form is reached by reflection.
            Func<bool> expired = () =>
            {
                object prompt = Activator.CreateInstance(typeof(VncUpdatePrompt));
                using ((IDisposable)prompt)
                    return (bool)typeof(VncUpdatePrompt).GetMethod("HasLastRemindTimeExpired").Invoke(prompt, null);
            };
            Func<TimeSpan, bool> expiredAfter = ago =>
            {
                settings.SetValue(VncUpdatePrompt.LastRemindValueName,
                    (DateTime.UtcNow - ago).ToString("o", CultureInfo.InvariantCulture));
                return expired();
            };
            try
            {
                TimeSpan interval = TimeSpan.FromDays(VncUpdatePrompt.RemindIntervalInDays);
                // A stored time one minute ago, or the interval less an hour ago, still holds the
                // prompt back. The interval plus an hour, or no stored time at all, makes the
                // prompt due.
                Assert.False(expiredAfter(TimeSpan.FromMinutes(1)));
                Assert.False(expiredAfter(interval - TimeSpan.FromHours(1)));
                Assert.True(expiredAfter(interval + TimeSpan.FromHours(1)));

                settings.DeleteValue(VncUpdatePrompt.LastRemindValueName, false);
                Assert.True(expired());
            }
            finally
            {
                if (old == null)
                    settings.DeleteValue(VncUpdatePrompt.LastRemindValueName, false);
                else
                    settings.SetValue(VncUpdatePrompt.LastRemindValueName, old);
                settings.Close();
            }
        }
    }
}
