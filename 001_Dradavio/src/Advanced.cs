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
    /// binding here. Each property is read once into the controls on load and written back with
    /// a plain set only when OK is pressed. Cancel leaves the config untouched.
    /// StartPosition is Manual, so a Location set by the caller is used; MainView sets
    /// CenterScreen itself when it has no visible window to centre on.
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

        const int MinPort = 1;
        const int MaxPort = 65535;

        // Shown in the proxy port box when the config holds no usable port
        const int DefaultHttpProxyPort = 8080;
        const int DefaultSocks5ProxyPort = 1080;

        SharedConfig config;

        // The values as they were read from the config, so that only changed settings are
        // written back on OK
        bool loadedVncEnabled;
        int loadedVncPort;
        bool loadedRdpEnabled;
        int loadedRdpPort;
        bool loadedBonjourEnabled;
        bool loadedAutoConnectOnStart;
        ProxyType loadedProxyType;
        string loadedProxyHost;
        int loadedProxyPort;
        string loadedProxyUsername;
        string loadedProxyPassword;

        /// <summary>
        /// Raised when the form has closed, whichever button closed it.
        /// </summary>
        public event AdvancedFormClosedEventHandler AdvancedFormClosedEvent;

        public Advanced(SharedConfig config)
        {
            if (config == null)
                throw new ArgumentNullException("config");

            InitializeComponent();

            this.config = config;
        }

        private void Advanced_Load(object sender, EventArgs e)
        {
            LoadSettings();
            UpdateControlStates();
        }

        private void Advanced_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (AdvancedFormClosedEvent != null)
                AdvancedFormClosedEvent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            SaveSettings();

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
            // A proxy port of 0 means none was ever set, so offer the usual port of the chosen
            // type, unless one has been typed in already
            decimal shownPort = proxyPortNumericUpDown.Value;

            if ((loadedProxyPort < MinPort || loadedProxyPort > MaxPort) &&
                (shownPort == DefaultHttpProxyPort || shownPort == DefaultSocks5ProxyPort))
            {
                ProxyType type = SelectedProxyType();

                if (type == ProxyType.Http)
                    proxyPortNumericUpDown.Value = DefaultHttpProxyPort;
                else if (type == ProxyType.Socks5)
                    proxyPortNumericUpDown.Value = DefaultSocks5ProxyPort;
            }

            UpdateControlStates();
        }

        /// <summary>
        /// Reads each setting from the config once and puts it into its control.
        /// </summary>
        void LoadSettings()
        {
            loadedVncEnabled = config.VncEnabled;
            loadedVncPort = config.VncPort;
            loadedRdpEnabled = config.RdpEnabled;
            loadedRdpPort = config.RdpPort;
            loadedBonjourEnabled = config.BonjourEnabled;
            loadedAutoConnectOnStart = config.AutoConnectOnStart;
            loadedProxyType = config.proxyInfo_type;
            loadedProxyHost = config.proxyInfo_host ?? "";
            loadedProxyPort = config.proxyInfo_port;
            loadedProxyUsername = config.proxyInfo_username ?? "";
            loadedProxyPassword = config.proxyInfo_password ?? "";

            vncEnabledCheckBox.Checked = loadedVncEnabled;
            vncPortNumericUpDown.Value = PortOrDefault(loadedVncPort, 5900);
            rdpEnabledCheckBox.Checked = loadedRdpEnabled;
            rdpPortNumericUpDown.Value = PortOrDefault(loadedRdpPort, 3389);
            bonjourEnabledCheckBox.Checked = loadedBonjourEnabled;
            autoConnectCheckBox.Checked = loadedAutoConnectOnStart;

            // An unknown proxy type leaves the list with no selection, and it is then kept as it is
            proxyTypeComboBox.SelectedIndex = Array.IndexOf(proxyTypeOrder, loadedProxyType);

            proxyHostTextBox.Text = loadedProxyHost;
            proxyPortNumericUpDown.Value = PortOrDefault(loadedProxyPort,
                loadedProxyType == ProxyType.Socks5 ? DefaultSocks5ProxyPort : DefaultHttpProxyPort);
            proxyUsernameTextBox.Text = loadedProxyUsername;
            proxyPasswordTextBox.Text = loadedProxyPassword;
        }

        /// <summary>
        /// Writes the control values into the config and saves it. Only settings that differ from
        /// what was loaded are set, so an untouched setting keeps its stored form. This matters for
        /// RdpPort, which follows the system's own RDP port until a port is stored.
        /// </summary>
        void SaveSettings()
        {
            if (vncEnabledCheckBox.Checked != loadedVncEnabled)
                config.VncEnabled = vncEnabledCheckBox.Checked;

            if ((int)vncPortNumericUpDown.Value != loadedVncPort)
                config.VncPort = (int)vncPortNumericUpDown.Value;

            if (rdpEnabledCheckBox.Checked != loadedRdpEnabled)
                config.RdpEnabled = rdpEnabledCheckBox.Checked;

            if ((int)rdpPortNumericUpDown.Value != loadedRdpPort)
                config.RdpPort = (int)rdpPortNumericUpDown.Value;

            if (bonjourEnabledCheckBox.Checked != loadedBonjourEnabled)
                config.BonjourEnabled = bonjourEnabledCheckBox.Checked;

            if (autoConnectCheckBox.Checked != loadedAutoConnectOnStart)
                config.AutoConnectOnStart = autoConnectCheckBox.Checked;

            if (proxyTypeComboBox.SelectedIndex >= 0)
            {
                ProxyType type = SelectedProxyType();

                if (type != loadedProxyType)
                    config.proxyInfo_type = type;

                // The server fields are disabled and unused for None and Auto, so they are left
                // as they were
                if (ProxyNeedsServer(type))
                {
                    if (proxyHostTextBox.Text.Trim() != loadedProxyHost)
                        config.proxyInfo_host = proxyHostTextBox.Text.Trim();

                    if ((int)proxyPortNumericUpDown.Value != loadedProxyPort)
                        config.proxyInfo_port = (int)proxyPortNumericUpDown.Value;

                    if (proxyUsernameTextBox.Text != loadedProxyUsername)
                        config.proxyInfo_username = proxyUsernameTextBox.Text;

                    if (proxyPasswordTextBox.Text != loadedProxyPassword)
                        config.proxyInfo_password = proxyPasswordTextBox.Text;
                }
            }

            config.Save();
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

            bool proxyServer = proxyTypeComboBox.SelectedIndex >= 0 && ProxyNeedsServer(SelectedProxyType());

            proxyHostLabel.Enabled = proxyServer;
            proxyHostTextBox.Enabled = proxyServer;
            proxyPortLabel.Enabled = proxyServer;
            proxyPortNumericUpDown.Enabled = proxyServer;
            proxyUsernameLabel.Enabled = proxyServer;
            proxyUsernameTextBox.Enabled = proxyServer;
            proxyPasswordLabel.Enabled = proxyServer;
            proxyPasswordTextBox.Enabled = proxyServer;
        }

        ProxyType SelectedProxyType()
        {
            return proxyTypeOrder[proxyTypeComboBox.SelectedIndex];
        }

        static bool ProxyNeedsServer(ProxyType type)
        {
            return type == ProxyType.Http || type == ProxyType.Socks5;
        }

        /// <summary>
        /// Returns the port if it fits a port box (1 to 65535), or the given default if it does not.
        /// </summary>
        static decimal PortOrDefault(int port, int defaultPort)
        {
            if (port < MinPort || port > MaxPort)
                return defaultPort;

            return port;
        }
    }
}
