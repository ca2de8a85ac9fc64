using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JumpCommon
{
    /// <summary>
    /// Window and start-up helpers that the program once took from the Win32 API. They are done
    /// with managed calls here, because Mono has no user32 entry points.
    /// </summary>
    public static class Win32API
    {
        private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string AutoRunArgument = "autorun";

        /// <summary>
        /// Sets or removes the value <paramref name="name"/> under the current user's Run key. When
        /// set, it starts the running program (quoted path) with the autorun argument.
        /// </summary>
        public static void UpdateAutoRunKey(string name, bool enable)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKeyPath))
            {
                if (enable)
                {
                    // A host that runs the code without an entry assembly (a test host) is named
                    // by its first command-line argument instead.
                    Assembly entry = Assembly.GetEntryAssembly();
                    string exePath = (entry != null) ? entry.Location : Path.GetFullPath(Environment.GetCommandLineArgs()[0]);
                    key.SetValue(name, "\"" + exePath + "\" " + AutoRunArgument);
                }
                else
                {
                    key.DeleteValue(name, false);
                }
            }
        }

        /// <summary>
        /// Brings the window of this process with the given handle to the front and activates it.
        /// A handle that belongs to no control of this process is ignored.
        /// </summary>
        public static void SetForegroundWindow(IntPtr handle)
        {
            Control control = Control.FromHandle(handle);
            if (control == null)
            {
                return;
            }

            control.BringToFront();

            Form form = control as Form ?? control.FindForm();
            if (form != null)
            {
                form.Activate();
            }
        }

        /// <summary>
        /// GotFocus handler for read-only text boxes: hides the caret while the box has the focus.
        /// Mono shows the caret after GotFocus has run, and again after each click or key in the
        /// box, so the hiding is posted to run after those. Mono WinForms has no public call for
        /// it; its internal XplatUI.CaretVisible is used when present, else nothing is done.
        /// </summary>
        public static readonly EventHandler GotFocusHideCaretHandler = (sender, e) =>
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            // Removing first keeps one subscription however often the box gets the focus.
            control.MouseUp -= HideCaretAfterMouse;
            control.MouseUp += HideCaretAfterMouse;
            control.KeyUp -= HideCaretAfterKey;
            control.KeyUp += HideCaretAfterKey;
            PostHideCaret(control);
        };

        private static void HideCaretAfterMouse(object sender, MouseEventArgs e)
        {
            PostHideCaret((Control)sender);
        }

        private static void HideCaretAfterKey(object sender, KeyEventArgs e)
        {
            PostHideCaret((Control)sender);
        }

        private static void PostHideCaret(Control control)
        {
            if (!control.IsHandleCreated)
            {
                return;
            }

            try
            {
                control.BeginInvoke((MethodInvoker)(() => HideCaret(control)));
            }
            catch (InvalidOperationException)
            {
                // The handle went away in the meantime.
            }
        }

        private static readonly MethodInfo caretVisibleMethod = FindCaretVisibleMethod();

        private static MethodInfo FindCaretVisibleMethod()
        {
            Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            if (xplatUI == null)
            {
                return null;
            }

            return xplatUI.GetMethod("CaretVisible", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
                null, new Type[] { typeof(IntPtr), typeof(bool) }, null);
        }

        private static void HideCaret(Control control)
        {
            if (caretVisibleMethod == null || control.IsDisposed || !control.Focused)
            {
                return;
            }

            try
            {
                caretVisibleMethod.Invoke(null, new object[] { control.Handle, false });
            }
            catch (TargetInvocationException)
            {
                // A caret we cannot hide is only cosmetic.
            }
        }
    }
}
