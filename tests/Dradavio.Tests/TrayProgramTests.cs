/*
 * Drives the tray program's windows (MainView, Advanced, LogView and InfoBox) on an STA thread
 * through Ui.Run. Their private fields and handlers are reached by name through reflection.
 * Ui.PumpUntil processes window messages until an expected state appears. Every fixture belongs to
 * the Registry collection and holds a SettingsScope that restores the user's settings.
 * MainViewTests also removes the "Jump Desktop" Run value the window writes. WithMainView builds a
 * view, waits until it has settled, runs the test body, and always stops the server, releases the
 * single-instance event, exits the tray and disposes the view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Dradavio.Tests
{
    /// <summary>
    /// The tray program's window over services hosted in-process, as with `noservice`.
    /// </summary>
    [Collection("Registry")]
    public class MainViewTests : IDisposable
    {
        /// <summary>
        /// Per-user autostart key, where the main window registers itself under the value "Jump
        /// Desktop".
        /// </summary>
        const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        readonly SettingsScope settings = new SettingsScope();

        /// <summary>
        /// Settings are restored first, and the Run value is then removed; the false argument keeps
        /// a missing value from throwing.
        /// </summary>
        public void Dispose()
        {
            settings.Dispose();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                key.DeleteValue("Jump Desktop", false);
        }

        /// <summary>
        /// Settling means hidden for an autorun start and shown in the taskbar for a normal start;
        /// the test body runs only after that.
        /// </summary>
        static void WithMainView(bool autorun, Action<MainView> test)
        {
            Ui.Run(() =>
            {
                MainView view = new MainView(true, false, autorun);
                // The named single-instance event stays with the process's first window; the
                // autorun window waits on an event of its own.
                if (autorun)
                    typeof(MainView).GetField("singleInstanceEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(view, new EventWaitHandle(false, EventResetMode.AutoReset));
                else
                    Assert.True(view.ShouldRunThisInstance());
                try
                {
                    view.Show();
                    Ui.PumpUntil(() => autorun ? !view.Visible : view.ShowInTaskbar);
                    test(view);
                }
                finally
                {
                    // The finally block runs even when the test fails. The server is stopped
                    // before the event is released and the tray exited, so the next test in the
                    // Registry collection starts clean.
                    Ui.Get<IConnectServer>(view, "server").Stop();
                    view.CleanUpSingleInstanceEvent();
                    Ui.Call(view, "ExitTrayApp");
                    view.Dispose();
                }
            });
        }

        /// <summary>
        /// One window for all of its jobs: a process holds one instance of the program.
        /// </summary>
        [Fact]
        public void PanelsSignInVncWatchMenuAndSingleInstance()
        {
            WithMainView(false, view =>
            {
                // The window's own SharedConfig. The test edits it in place and then calls
                // advanced_AdvancedFormClosedEvent so the window reacts to the new values.
                SharedConfig config = Ui.Get<SharedConfig>(view, "remoteConfig");
                NotifyIcon tray = Ui.Get<NotifyIcon>(view, "notifyIcon");
                GroupBox loginBox = Ui.Get<GroupBox>(view, "XmppGroupBox");

                // Setup panel until a server is enabled, then the login box
                Assert.True(Ui.Get<Panel>(view, "panelConfigNotify").Visible);
                // Showing the window has written the autostart command, whose text ends with the
                // autorun argument.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
                    Assert.EndsWith(" autorun", (string)key.GetValue("Jump Desktop"));
                // Enabling RDP and then replaying the Advanced dialog's close swaps the setup
                // panel for the login box.
                config.RdpEnabled = true;
                Ui.Call(view, "advanced_AdvancedFormClosedEvent");
                Assert.True(loginBox.Visible);
                Assert.False(Ui.Get<Panel>(view, "panelConfigNotify").Visible);

                // Email validation
                TextBox login = Ui.Get<TextBox>(view, "XmppLoginTextBox");
                // The validator trims the surrounding spaces, rejects what remains, sets Cancel
                // and attaches the error text shown at 356.
                login.Text = " not-an-email ";
                CancelEventArgs validating = new CancelEventArgs();
                Ui.Call(view, "XmppLoginTextBox_Validating", login, validating);
                Assert.True(validating.Cancel);
                Assert.Equal("not-an-email", login.Text);
                Assert.Equal("Email address was not valid.", Ui.Get<ErrorProvider>(view, "xmppLoginErrorProvider").GetError(login));

                // Without a password the server asks for credentials; with one it signs in
                Label loginStatus = Ui.Get<Label>(view, "labelStatusInLogin");
                // With a login but no password, the click ends with the credentials prompt and the
                // tray text "Error".
                config.XmppLogin = "user@example.com";
                Ui.Get<Button>(view, "ConnectionButton").PerformClick();
                Ui.PumpUntil(() => loginStatus.Visible);
                Assert.StartsWith("Enter credentials", loginStatus.Text);
                Assert.Equal("Error", tray.Text);

                // With the password set, the same button signs in, and the tray text becomes
                // "Started".
                config.XmppPassword = "secret";
                Ui.Get<Button>(view, "ConnectionButton").PerformClick();
                Ui.PumpUntil(() => tray.Text == "Started");
                // Shown for real: Mono leaves a control unshown when it stays without a window
                Assert.True(Ui.Get<Panel>(view, "panelStatus").IsHandleCreated);
                Assert.True(Ui.Get<Panel>(view, "panelStatus").Visible);
                Assert.Equal("Started", Ui.Get<Label>(view, "labelConnectionStatus").Text);
                Assert.Equal("user@example.com", Ui.Get<Label>(view, "labelLoginName").Text);

                // The status panel's button stops the connection, which brings back the login box
                // and hides the status label.
                Ui.Get<Button>(view, "buttonInStatusMessage").PerformClick();
                Ui.PumpUntil(() => tray.Text == "Stopped");
                Assert.True(loginBox.Visible);
                Assert.False(loginStatus.Visible);

                // Reset VNC Password only while TightVNC serves VNC for the program
                ToolStripMenuItem reset = Ui.Get<ToolStripMenuItem>(view, "resetVNCPasswordToolStripMenuItem");
                // Port 5931 matches the RfbPort written below under the machine-wide TightVNC key,
                // and that match is what enables the reset item.
                config.VncEnabled = true;
                config.VncPort = 5931;
                try
                {
                    // Writes under LocalMachine, so the test needs write access to that hive.
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(JumpCommon.TightVnc.RegistryKeyPath))
                        key.SetValue("RfbPort", 5931, RegistryValueKind.DWord);
                    Ui.Call(view, "diagnosticsToolStripMenuItem_DropDownOpened", null, EventArgs.Empty);
                    Assert.True(reset.Enabled);
                }
                finally
                {
                    // The false argument keeps a missing tree from throwing, so the cleanup holds
                    // even if the write above failed.
                    Registry.LocalMachine.DeleteSubKeyTree(@"Software\TightVNC", false);
                }
                // With the TightVNC key gone, reopening the menu disables the item again.
                Ui.Call(view, "diagnosticsToolStripMenuItem_DropDownOpened", null, EventArgs.Empty);
                Assert.False(reset.Enabled);

                // The VNC-problem panel shows while nothing answers on VncPort
                TcpListener vnc = new TcpListener(IPAddress.Loopback, 0);
                vnc.Start();
                config.VncPort = ((IPEndPoint)vnc.LocalEndpoint).Port;
                vnc.Stop();
                Panel problem = Ui.Get<Panel>(view, "panelVNCProblem");
                Ui.Call(view, "advanced_AdvancedFormClosedEvent");
                Ui.PumpUntil(() => problem.Visible);

                // Listens again on the same port. The background thread accepts one connection and
                // sends the 12-byte RFB version string; being a background thread, it cannot keep
                // the process alive if no connection comes.
                vnc = new TcpListener(IPAddress.Loopback, config.VncPort);
                vnc.Start();
                new Thread(() =>
                {
                    using (TcpClient client = vnc.AcceptTcpClient())
                        client.GetStream().Write(Encoding.ASCII.GetBytes("RFB 003.008\n"), 0, 12);
                }) { IsBackground = true }.Start();
                // Asks the scanner to probe again now instead of on its own schedule, so the panel
                // hides soon after the listener answers.
                Ui.Call(Ui.Get<object>(view, "mVncScanner"), "ResumeScan");
                Ui.PumpUntil(() => !problem.Visible);
                Assert.True(loginBox.Visible);
                // The listener is stopped and VNC disabled, and the close handler is replayed so
                // the window leaves the VNC-problem state before the last check.
                vnc.Stop();
                config.VncEnabled = false;
                Ui.Call(view, "advanced_AdvancedFormClosedEvent");

                // A second instance signals the first, which restores its window
                Ui.Call(view, "MinimizeToTaskbar");
                Assert.False(view.Visible);
                // A second call inside the same process acts as another instance: it returns false
                // and signals the first window.
                Assert.False(view.ShouldRunThisInstance());
                Ui.PumpUntil(() => view.Visible && view.ShowInTaskbar);
            });
        }

        /// <summary>
        /// The autorun start stays hidden in the tray until its icon is double-clicked.
        /// </summary>
        [Fact]
        public void AutorunStartsHiddenUntilTheTrayIconIsDoubleClicked()
        {
            WithMainView(true, view =>
            {
                // The autorun start keeps the window off the taskbar until the tray icon is used.
                Assert.False(view.ShowInTaskbar);
                // The double-click handler ignores its arguments here, so nulls are enough.
                Ui.Call(view, "notifyIcon_MouseDoubleClick", null, null);
                Assert.True(view.Visible && view.ShowInTaskbar);
                // The first run shows the setup panel with a real handle, because no server is
                // enabled in the emptied settings.
                Assert.True(Ui.Get<Panel>(view, "panelConfigNotify").IsHandleCreated);
                Assert.True(Ui.Get<Panel>(view, "panelConfigNotify").Visible);
            });
        }
    }

    [Collection("Registry")]
    public class DialogTests : IDisposable
    {
        readonly SettingsScope settings = new SettingsScope();

        public void Dispose()
        {
            settings.Dispose();
        }

        [Fact]
        public void AdvancedOptionsSaveOnOkAndNotOnCancel()
        {
            Ui.Run(() =>
            {
                // Counts AdvancedFormClosedEvent raises, so each button press can be awaited in
                // turn: 1 after Cancel and 2 after OK.
                int closed = 0;
                Action<string> editAndPress = button =>
                {
                    // Each press uses a new dialog over a fresh SharedConfig, so the OK run is not
                    // influenced by the cancelled one.
                    Advanced dialog = new Advanced(new SharedConfig());
                    dialog.AdvancedFormClosedEvent += () => closed++;
                    dialog.Show();
                    Ui.Get<CheckBox>(dialog, "vncEnabledCheckBox").Checked = true;
                    Ui.Get<NumericUpDown>(dialog, "vncPortNumericUpDown").Value = 5955;
                    Ui.Get<CheckBox>(dialog, "bonjourEnabledCheckBox").Checked = false;
                    // Index 2 of the proxy list is expected to come back as ProxyType.Socks5 at
                    // 486.
                    Ui.Get<ComboBox>(dialog, "proxyTypeComboBox").SelectedIndex = 2;
                    Ui.Get<TextBox>(dialog, "proxyHostTextBox").Text = "proxy.example";
                    Ui.Get<TextBox>(dialog, "proxyPasswordTextBox").Text = "proxy-secret";
                    Ui.Get<Button>(dialog, button).PerformClick();
                };

                editAndPress("cancelButton");
                Ui.PumpUntil(() => closed == 1);
                // A fresh SharedConfig shows what was saved; after Cancel, VNC is still off in the
                // emptied settings.
                Assert.False(new SharedConfig().VncEnabled);

                editAndPress("okButton");
                Ui.PumpUntil(() => closed == 2);
                SharedConfig saved = new SharedConfig();
                Assert.True(saved.VncEnabled);
                Assert.Equal(5955, saved.VncPort);
                Assert.False(saved.BonjourEnabled);
                Assert.Equal(ProxyType.Socks5, saved.proxyInfo_type);
                Assert.Equal("proxy.example", saved.proxyInfo_host);
                // The proxy password is stored protected, as the account password is
                Assert.Equal("proxy-secret", saved.proxyInfo_password);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SharedConfig.RegSubPath))
                    Assert.DoesNotContain("proxy-secret", (string)key.GetValue("proxy.password"));
            });
        }

        [Fact]
        public void LogWindowShowsLiveEntriesCopiesAndClears()
        {
            Ui.Run(() =>
            {
                Logging.Info("before the log window");
                // The window must list entries logged before it opened, so the row count is
                // expected to match the whole global log.
                LogView view = new LogView(new LogRetriever());
                view.Show();
                DataGridView grid = Ui.Get<DataGridView>(view, "LogGridView");
                Ui.PumpUntil(() => grid.RowCount == Logging.GetGlobalLog().Length);

                // Formats to "live entry 42"; the row text carries the ERROR level followed by two
                // spaces, as checked next.
                Logging.Error("live entry {0}", 42);
                Ui.PumpUntil(() => grid.Rows.Cast<DataGridViewRow>().Any(r => ((string)r.Cells[0].Value).Contains("ERROR  live entry 42")));

                // After copying, a row containing "  Version " must be in the grid.
                Ui.Call(view, "CopyLogButton_Click", null, EventArgs.Empty);
                Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => ((string)r.Cells[0].Value).Contains("  Version "));

                // Clearing empties the grid at once, without a message pump.
                Ui.Call(view, "ClearButton_Click", null, EventArgs.Empty);
                Assert.Equal(0, grid.RowCount);
                view.Close();
                // Logs after the window has closed, with no effect on the assertions above.
                Logging.Info("after the log window");
            });
        }

        [Fact]
        public void InfoBoxFillsInTheComputerAndUser()
        {
            Ui.Run(() =>
            {
                InfoBox info = new InfoBox();
                info.Show();
                TextBox version = Ui.Get<TextBox>(info, "textVersion");
                // The version box is filled after the window shows, so the test waits until it is
                // non-empty before checking the other fields.
                Ui.PumpUntil(() => version.Text != "");
                Assert.Equal(Environment.MachineName, Ui.Get<TextBox>(info, "textComputerName").Text);
                // The account text must end with a backslash and the current user name.
                Assert.EndsWith("\\" + Environment.UserName, Ui.Get<TextBox>(info, "textUserAccount").Text);
                Assert.DoesNotContain("Unknown", Ui.Get<TextBox>(info, "textIPAddress").Text);
                info.Close();
            });
        }
    }
}
