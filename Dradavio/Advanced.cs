using System;
using System.Windows.Forms;

namespace Dradavio
{
    /// <summary>
    /// The Advanced Options dialog. It edits the settings that no other screen sets: the VNC and
    /// RDP servers and their ports, the directory connection proxy, local network publishing and
    /// starting with the computer.
    /// </summary>
    /// <remarks>
    /// The config may be a .NET Remoting proxy to the service process, so there is no data
    /// binding here: the settings are read into the controls on load and written back when OK is
    /// pressed. Cancel leaves the config untouched.
    /// </remarks>
    public partial class Advanced : Form
    {
        /// <summary>
        /// The proxy types in the order of the items in proxyTypeComboBox.
        /// </summary>
        static readonly ProxyType[] proxyTypeOrder = new ProxyType[]
        {
            ProxyType.None,
            ProxyType.Http,
            ProxyType.Socks5,
            ProxyType.Auto
        };

        SharedConfig config;

        /// <summary>
        /// Raised when the form has closed, whichever button closed it.
        /// </summary>
        public event AdvancedFormClosedEventHandler AdvancedFormClosedEvent;

        public Advanced(SharedConfig config)
        {
            InitializeComponent();

            this.config = config;
        }

        private void Advanced_Load(object sender, EventArgs e)
        {
            vncEnabledCheckBox.Checked = config.VncEnabled;
            vncPortNumericUpDown.Value = PortInBox(vncPortNumericUpDown, config.VncPort);
            rdpEnabledCheckBox.Checked = config.RdpEnabled;
            rdpPortNumericUpDown.Value = PortInBox(rdpPortNumericUpDown, config.RdpPort);
            bonjourEnabledCheckBox.Checked = config.BonjourEnabled;
            autoConnectCheckBox.Checked = config.AutoConnectOnStart;

            proxyTypeComboBox.SelectedIndex = Array.IndexOf(proxyTypeOrder, config.proxyInfo_type);
            proxyHostTextBox.Text = config.proxyInfo_host;
            proxyPortNumericUpDown.Value = PortInBox(proxyPortNumericUpDown, config.proxyInfo_port);
            proxyUsernameTextBox.Text = config.proxyInfo_username;
            proxyPasswordTextBox.Text = config.proxyInfo_password;

            UpdateControlStates();
        }

        private void Advanced_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (AdvancedFormClosedEvent != null)
                AdvancedFormClosedEvent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            config.VncEnabled = vncEnabledCheckBox.Checked;
            config.VncPort = (int)vncPortNumericUpDown.Value;
            config.RdpEnabled = rdpEnabledCheckBox.Checked;
            // Until a port is stored, RdpPort follows the system's own RDP port
            if ((int)rdpPortNumericUpDown.Value != config.RdpPort)
                config.RdpPort = (int)rdpPortNumericUpDown.Value;
            config.BonjourEnabled = bonjourEnabledCheckBox.Checked;
            config.AutoConnectOnStart = autoConnectCheckBox.Checked;

            if (proxyTypeComboBox.SelectedIndex >= 0)
                config.proxyInfo_type = proxyTypeOrder[proxyTypeComboBox.SelectedIndex];
            config.proxyInfo_host = proxyHostTextBox.Text.Trim();
            config.proxyInfo_port = (int)proxyPortNumericUpDown.Value;
            config.proxyInfo_username = proxyUsernameTextBox.Text;
            config.proxyInfo_password = proxyPasswordTextBox.Text;

            config.Save();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void vncEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        private void rdpEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        private void proxyTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        /// <summary>
        /// Enables each port box only while its server is enabled, and the proxy server fields
        /// only for the proxy types that need a server.
        /// </summary>
        void UpdateControlStates()
        {
            vncPortLabel.Enabled = vncEnabledCheckBox.Checked;
            vncPortNumericUpDown.Enabled = vncEnabledCheckBox.Checked;

            rdpPortLabel.Enabled = rdpEnabledCheckBox.Checked;
            rdpPortNumericUpDown.Enabled = rdpEnabledCheckBox.Checked;

            int type = proxyTypeComboBox.SelectedIndex;
            bool proxyServer = type >= 0 &&
                (proxyTypeOrder[type] == ProxyType.Http || proxyTypeOrder[type] == ProxyType.Socks5);

            proxyHostLabel.Enabled = proxyServer;
            proxyHostTextBox.Enabled = proxyServer;
            proxyPortLabel.Enabled = proxyServer;
            proxyPortNumericUpDown.Enabled = proxyServer;
            proxyUsernameLabel.Enabled = proxyServer;
            proxyUsernameTextBox.Enabled = proxyServer;
            proxyPasswordLabel.Enabled = proxyServer;
            proxyPasswordTextBox.Enabled = proxyServer;
        }

        /// <summary>
        /// A stored port that the box cannot hold is shown as the nearest one it can.
        /// </summary>
        static decimal PortInBox(NumericUpDown box, int port)
        {
            return Math.Min(Math.Max(port, box.Minimum), box.Maximum);
        }
    }
}
