namespace Dradavio
{
    partial class Advanced
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.remoteServersGroupBox = new System.Windows.Forms.GroupBox();
            this.vncEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.vncPortLabel = new System.Windows.Forms.Label();
            this.vncPortNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rdpEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.rdpPortLabel = new System.Windows.Forms.Label();
            this.rdpPortNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.proxyGroupBox = new System.Windows.Forms.GroupBox();
            this.proxyTypeLabel = new System.Windows.Forms.Label();
            this.proxyTypeComboBox = new System.Windows.Forms.ComboBox();
            this.proxyHostLabel = new System.Windows.Forms.Label();
            this.proxyHostTextBox = new System.Windows.Forms.TextBox();
            this.proxyPortLabel = new System.Windows.Forms.Label();
            this.proxyPortNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.proxyUsernameLabel = new System.Windows.Forms.Label();
            this.proxyUsernameTextBox = new System.Windows.Forms.TextBox();
            this.proxyPasswordLabel = new System.Windows.Forms.Label();
            this.proxyPasswordTextBox = new System.Windows.Forms.TextBox();
            this.generalGroupBox = new System.Windows.Forms.GroupBox();
            this.bonjourEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.autoConnectCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.remoteServersGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vncPortNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdpPortNumericUpDown)).BeginInit();
            this.proxyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.proxyPortNumericUpDown)).BeginInit();
            this.generalGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // remoteServersGroupBox
            // 
            this.remoteServersGroupBox.Controls.Add(this.vncEnabledCheckBox);
            this.remoteServersGroupBox.Controls.Add(this.vncPortLabel);
            this.remoteServersGroupBox.Controls.Add(this.vncPortNumericUpDown);
            this.remoteServersGroupBox.Controls.Add(this.rdpEnabledCheckBox);
            this.remoteServersGroupBox.Controls.Add(this.rdpPortLabel);
            this.remoteServersGroupBox.Controls.Add(this.rdpPortNumericUpDown);
            this.remoteServersGroupBox.Location = new System.Drawing.Point(12, 12);
            this.remoteServersGroupBox.Name = "remoteServersGroupBox";
            this.remoteServersGroupBox.Size = new System.Drawing.Size(360, 80);
            this.remoteServersGroupBox.TabIndex = 0;
            this.remoteServersGroupBox.TabStop = false;
            this.remoteServersGroupBox.Text = "Remote access servers";
            // 
            // vncEnabledCheckBox
            // 
            this.vncEnabledCheckBox.AutoSize = true;
            this.vncEnabledCheckBox.Location = new System.Drawing.Point(15, 22);
            this.vncEnabledCheckBox.Name = "vncEnabledCheckBox";
            this.vncEnabledCheckBox.Size = new System.Drawing.Size(138, 17);
            this.vncEnabledCheckBox.TabIndex = 0;
            this.vncEnabledCheckBox.Text = "Allow VNC connections";
            this.vncEnabledCheckBox.UseVisualStyleBackColor = true;
            this.vncEnabledCheckBox.CheckedChanged += new System.EventHandler(this.vncEnabledCheckBox_CheckedChanged);
            // 
            // vncPortLabel
            // 
            this.vncPortLabel.AutoSize = true;
            this.vncPortLabel.Location = new System.Drawing.Point(214, 24);
            this.vncPortLabel.Name = "vncPortLabel";
            this.vncPortLabel.Size = new System.Drawing.Size(29, 13);
            this.vncPortLabel.TabIndex = 1;
            this.vncPortLabel.Text = "Port:";
            // 
            // vncPortNumericUpDown
            // 
            this.vncPortNumericUpDown.Location = new System.Drawing.Point(252, 21);
            this.vncPortNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.vncPortNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vncPortNumericUpDown.Name = "vncPortNumericUpDown";
            this.vncPortNumericUpDown.Size = new System.Drawing.Size(90, 20);
            this.vncPortNumericUpDown.TabIndex = 2;
            this.vncPortNumericUpDown.Value = new decimal(new int[] {
            5900,
            0,
            0,
            0});
            // 
            // rdpEnabledCheckBox
            // 
            this.rdpEnabledCheckBox.AutoSize = true;
            this.rdpEnabledCheckBox.Location = new System.Drawing.Point(15, 50);
            this.rdpEnabledCheckBox.Name = "rdpEnabledCheckBox";
            this.rdpEnabledCheckBox.Size = new System.Drawing.Size(138, 17);
            this.rdpEnabledCheckBox.TabIndex = 3;
            this.rdpEnabledCheckBox.Text = "Allow RDP connections";
            this.rdpEnabledCheckBox.UseVisualStyleBackColor = true;
            this.rdpEnabledCheckBox.CheckedChanged += new System.EventHandler(this.rdpEnabledCheckBox_CheckedChanged);
            // 
            // rdpPortLabel
            // 
            this.rdpPortLabel.AutoSize = true;
            this.rdpPortLabel.Location = new System.Drawing.Point(214, 52);
            this.rdpPortLabel.Name = "rdpPortLabel";
            this.rdpPortLabel.Size = new System.Drawing.Size(29, 13);
            this.rdpPortLabel.TabIndex = 4;
            this.rdpPortLabel.Text = "Port:";
            // 
            // rdpPortNumericUpDown
            // 
            this.rdpPortNumericUpDown.Location = new System.Drawing.Point(252, 49);
            this.rdpPortNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.rdpPortNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.rdpPortNumericUpDown.Name = "rdpPortNumericUpDown";
            this.rdpPortNumericUpDown.Size = new System.Drawing.Size(90, 20);
            this.rdpPortNumericUpDown.TabIndex = 5;
            this.rdpPortNumericUpDown.Value = new decimal(new int[] {
            3389,
            0,
            0,
            0});
            // 
            // proxyGroupBox
            // 
            this.proxyGroupBox.Controls.Add(this.proxyTypeLabel);
            this.proxyGroupBox.Controls.Add(this.proxyTypeComboBox);
            this.proxyGroupBox.Controls.Add(this.proxyHostLabel);
            this.proxyGroupBox.Controls.Add(this.proxyHostTextBox);
            this.proxyGroupBox.Controls.Add(this.proxyPortLabel);
            this.proxyGroupBox.Controls.Add(this.proxyPortNumericUpDown);
            this.proxyGroupBox.Controls.Add(this.proxyUsernameLabel);
            this.proxyGroupBox.Controls.Add(this.proxyUsernameTextBox);
            this.proxyGroupBox.Controls.Add(this.proxyPasswordLabel);
            this.proxyGroupBox.Controls.Add(this.proxyPasswordTextBox);
            this.proxyGroupBox.Location = new System.Drawing.Point(12, 98);
            this.proxyGroupBox.Name = "proxyGroupBox";
            this.proxyGroupBox.Size = new System.Drawing.Size(360, 140);
            this.proxyGroupBox.TabIndex = 1;
            this.proxyGroupBox.TabStop = false;
            this.proxyGroupBox.Text = "Directory connection proxy";
            // 
            // proxyTypeLabel
            // 
            this.proxyTypeLabel.AutoSize = true;
            this.proxyTypeLabel.Location = new System.Drawing.Point(15, 25);
            this.proxyTypeLabel.Name = "proxyTypeLabel";
            this.proxyTypeLabel.Size = new System.Drawing.Size(34, 13);
            this.proxyTypeLabel.TabIndex = 0;
            this.proxyTypeLabel.Text = "Type:";
            // 
            // proxyTypeComboBox
            // 
            this.proxyTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.proxyTypeComboBox.FormattingEnabled = true;
            this.proxyTypeComboBox.Items.AddRange(new object[] {
            "None",
            "HTTP",
            "SOCKS5",
            "Automatic"});
            this.proxyTypeComboBox.Location = new System.Drawing.Point(82, 22);
            this.proxyTypeComboBox.Name = "proxyTypeComboBox";
            this.proxyTypeComboBox.Size = new System.Drawing.Size(140, 21);
            this.proxyTypeComboBox.TabIndex = 1;
            this.proxyTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.proxyTypeComboBox_SelectedIndexChanged);
            // 
            // proxyHostLabel
            // 
            this.proxyHostLabel.AutoSize = true;
            this.proxyHostLabel.Location = new System.Drawing.Point(15, 53);
            this.proxyHostLabel.Name = "proxyHostLabel";
            this.proxyHostLabel.Size = new System.Drawing.Size(32, 13);
            this.proxyHostLabel.TabIndex = 2;
            this.proxyHostLabel.Text = "Host:";
            // 
            // proxyHostTextBox
            // 
            this.proxyHostTextBox.Location = new System.Drawing.Point(82, 50);
            this.proxyHostTextBox.Name = "proxyHostTextBox";
            this.proxyHostTextBox.Size = new System.Drawing.Size(150, 20);
            this.proxyHostTextBox.TabIndex = 3;
            // 
            // proxyPortLabel
            // 
            this.proxyPortLabel.AutoSize = true;
            this.proxyPortLabel.Location = new System.Drawing.Point(238, 53);
            this.proxyPortLabel.Name = "proxyPortLabel";
            this.proxyPortLabel.Size = new System.Drawing.Size(29, 13);
            this.proxyPortLabel.TabIndex = 4;
            this.proxyPortLabel.Text = "Port:";
            // 
            // proxyPortNumericUpDown
            // 
            this.proxyPortNumericUpDown.Location = new System.Drawing.Point(276, 50);
            this.proxyPortNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.proxyPortNumericUpDown.Name = "proxyPortNumericUpDown";
            this.proxyPortNumericUpDown.Size = new System.Drawing.Size(66, 20);
            this.proxyPortNumericUpDown.TabIndex = 5;
            // 
            // proxyUsernameLabel
            // 
            this.proxyUsernameLabel.AutoSize = true;
            this.proxyUsernameLabel.Location = new System.Drawing.Point(15, 81);
            this.proxyUsernameLabel.Name = "proxyUsernameLabel";
            this.proxyUsernameLabel.Size = new System.Drawing.Size(58, 13);
            this.proxyUsernameLabel.TabIndex = 6;
            this.proxyUsernameLabel.Text = "Username:";
            // 
            // proxyUsernameTextBox
            // 
            this.proxyUsernameTextBox.Location = new System.Drawing.Point(82, 78);
            this.proxyUsernameTextBox.Name = "proxyUsernameTextBox";
            this.proxyUsernameTextBox.Size = new System.Drawing.Size(260, 20);
            this.proxyUsernameTextBox.TabIndex = 7;
            // 
            // proxyPasswordLabel
            // 
            this.proxyPasswordLabel.AutoSize = true;
            this.proxyPasswordLabel.Location = new System.Drawing.Point(15, 109);
            this.proxyPasswordLabel.Name = "proxyPasswordLabel";
            this.proxyPasswordLabel.Size = new System.Drawing.Size(56, 13);
            this.proxyPasswordLabel.TabIndex = 8;
            this.proxyPasswordLabel.Text = "Password:";
            // 
            // proxyPasswordTextBox
            // 
            this.proxyPasswordTextBox.Location = new System.Drawing.Point(82, 106);
            this.proxyPasswordTextBox.Name = "proxyPasswordTextBox";
            this.proxyPasswordTextBox.Size = new System.Drawing.Size(260, 20);
            this.proxyPasswordTextBox.TabIndex = 9;
            this.proxyPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // generalGroupBox
            // 
            this.generalGroupBox.Controls.Add(this.bonjourEnabledCheckBox);
            this.generalGroupBox.Controls.Add(this.autoConnectCheckBox);
            this.generalGroupBox.Location = new System.Drawing.Point(12, 244);
            this.generalGroupBox.Name = "generalGroupBox";
            this.generalGroupBox.Size = new System.Drawing.Size(360, 74);
            this.generalGroupBox.TabIndex = 2;
            this.generalGroupBox.TabStop = false;
            this.generalGroupBox.Text = "General";
            // 
            // bonjourEnabledCheckBox
            // 
            this.bonjourEnabledCheckBox.AutoSize = true;
            this.bonjourEnabledCheckBox.Location = new System.Drawing.Point(15, 22);
            this.bonjourEnabledCheckBox.Name = "bonjourEnabledCheckBox";
            this.bonjourEnabledCheckBox.Size = new System.Drawing.Size(206, 17);
            this.bonjourEnabledCheckBox.TabIndex = 0;
            this.bonjourEnabledCheckBox.Text = "Publish on the local network (mDNS)";
            this.bonjourEnabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoConnectCheckBox
            // 
            this.autoConnectCheckBox.AutoSize = true;
            this.autoConnectCheckBox.Location = new System.Drawing.Point(15, 45);
            this.autoConnectCheckBox.Name = "autoConnectCheckBox";
            this.autoConnectCheckBox.Size = new System.Drawing.Size(209, 17);
            this.autoConnectCheckBox.TabIndex = 1;
            this.autoConnectCheckBox.Text = "Start automatically with the computer";
            this.autoConnectCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(216, 330);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 330);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // Advanced
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 365);
            this.Controls.Add(this.remoteServersGroupBox);
            this.Controls.Add(this.proxyGroupBox);
            this.Controls.Add(this.generalGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Advanced";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Advanced Options";
            this.Load += new System.EventHandler(this.Advanced_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Advanced_FormClosed);
            this.remoteServersGroupBox.ResumeLayout(false);
            this.remoteServersGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vncPortNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdpPortNumericUpDown)).EndInit();
            this.proxyGroupBox.ResumeLayout(false);
            this.proxyGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.proxyPortNumericUpDown)).EndInit();
            this.generalGroupBox.ResumeLayout(false);
            this.generalGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox remoteServersGroupBox;
        private System.Windows.Forms.CheckBox vncEnabledCheckBox;
        private System.Windows.Forms.Label vncPortLabel;
        private System.Windows.Forms.NumericUpDown vncPortNumericUpDown;
        private System.Windows.Forms.CheckBox rdpEnabledCheckBox;
        private System.Windows.Forms.Label rdpPortLabel;
        private System.Windows.Forms.NumericUpDown rdpPortNumericUpDown;
        private System.Windows.Forms.GroupBox proxyGroupBox;
        private System.Windows.Forms.Label proxyTypeLabel;
        private System.Windows.Forms.ComboBox proxyTypeComboBox;
        private System.Windows.Forms.Label proxyHostLabel;
        private System.Windows.Forms.TextBox proxyHostTextBox;
        private System.Windows.Forms.Label proxyPortLabel;
        private System.Windows.Forms.NumericUpDown proxyPortNumericUpDown;
        private System.Windows.Forms.Label proxyUsernameLabel;
        private System.Windows.Forms.TextBox proxyUsernameTextBox;
        private System.Windows.Forms.Label proxyPasswordLabel;
        private System.Windows.Forms.TextBox proxyPasswordTextBox;
        private System.Windows.Forms.GroupBox generalGroupBox;
        private System.Windows.Forms.CheckBox bonjourEnabledCheckBox;
        private System.Windows.Forms.CheckBox autoConnectCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
