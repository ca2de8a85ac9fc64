using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JumpCommon
{
    /// <summary>
    /// Tells the user that a newer VNC server is available. "Update" raises VncUpdateClicked;
    /// "Remind me later" keeps the prompt away for RemindIntervalInDays.
    /// </summary>
    public partial class VncUpdatePrompt : Form
    {
        public const string RegSubPath = @"SOFTWARE\JumpDesktop";
        public const string LastRemindValueName = "VncUpdateLastRemind";
        public const int RemindIntervalInDays = 3;

        /// <summary>
        /// Raised when the user chooses to update, just before the prompt closes.
        /// </summary>
        public event Action VncUpdateClicked;

        public VncUpdatePrompt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when the user never chose "Remind me later", or did so at least
        /// RemindIntervalInDays ago. An unreadable time counts as expired.
        /// </summary>
        public bool HasLastRemindTimeExpired()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegSubPath))
            {
                string stored = (key == null) ? null : key.GetValue(LastRemindValueName) as string;

                DateTime lastRemind;
                if (stored == null ||
                    !DateTime.TryParse(stored, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastRemind))
                {
                    return true;
                }

                return DateTime.UtcNow - lastRemind.ToUniversalTime() >= TimeSpan.FromDays(RemindIntervalInDays);
            }
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            if (VncUpdateClicked != null)
            {
                VncUpdateClicked();
            }
            Close();
        }

        private void buttonRemindLater_Click(object sender, EventArgs e)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegSubPath))
            {
                key.SetValue(LastRemindValueName, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            }
            Close();
        }
    }
}
