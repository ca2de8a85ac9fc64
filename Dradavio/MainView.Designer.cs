using System;
using System.Windows.Forms;

namespace Dradavio
{
    partial class MainView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.tasksMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.diagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetVNCPasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorDiagnostics = new System.Windows.Forms.ToolStripSeparator();
            this.computerInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.advancedOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.XmppGroupBox = new System.Windows.Forms.GroupBox();
            this.XmppPasswordTextBox = new System.Windows.Forms.MaskedTextBox();
            this.configBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.XmppLoginTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.Emaillabel = new System.Windows.Forms.Label();
            this.ConnectionButton = new System.Windows.Forms.Button();
            this.labelStatusInLogin = new System.Windows.Forms.Label();
            this.xmppLoginErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.linkOptions = new System.Windows.Forms.LinkLabel();
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.panelConfigNotify = new System.Windows.Forms.Panel();
            this.labelRunConfigMsg = new System.Windows.Forms.Label();
            this.buttonConfigWizard = new System.Windows.Forms.Button();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelLoginName = new System.Windows.Forms.Label();
            this.buttonInStatusMessage = new System.Windows.Forms.Button();
            this.labelConnectionStatus = new System.Windows.Forms.Label();
            this.linkStatusInLogin = new System.Windows.Forms.LinkLabel();
            this.panelVNCProblem = new System.Windows.Forms.Panel();
            this.labelVNCProblem = new System.Windows.Forms.Label();
            this.buttonVNCProblem = new System.Windows.Forms.Button();
            this.pictureBoxProcessingGif = new System.Windows.Forms.PictureBox();
            this.tasksMenuStrip.SuspendLayout();
            this.XmppGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xmppLoginErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.panelConfigNotify.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.panelVNCProblem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProcessingGif)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.configBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipTitle = "Jump Desktop";
            this.notifyIcon.ContextMenuStrip = this.tasksMenuStrip;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Visible = true;
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // tasksMenuStrip
            // 
            this.tasksMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewerToolStripMenuItem,
            this.configurationWizardToolStripMenuItem,
            this.toolStripSeparator2,
            this.diagnosticsToolStripMenuItem,
            this.toolStripSeparator3,
            this.advancedOptionsToolStripMenuItem,
            this.toolStripSeparator4,
            this.exitToolStripMenuItem1});
            this.tasksMenuStrip.Name = "tasksMenuStrip";
            this.tasksMenuStrip.Size = new System.Drawing.Size(197, 132);
            // 
            // viewerToolStripMenuItem
            // 
            this.viewerToolStripMenuItem.Name = "viewerToolStripMenuItem";
            this.viewerToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.viewerToolStripMenuItem.Text = "Launch Viewer...";
            this.viewerToolStripMenuItem.Click += new System.EventHandler(this.viewerToolStripMenuItem_Click);
            // 
            // configurationWizardToolStripMenuItem
            // 
            this.configurationWizardToolStripMenuItem.Name = "configurationWizardToolStripMenuItem";
            this.configurationWizardToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.configurationWizardToolStripMenuItem.Text = "Configuration Wizard...";
            this.configurationWizardToolStripMenuItem.Click += new System.EventHandler(this.configurationWizardToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(193, 6);
            // 
            // diagnosticsToolStripMenuItem
            // 
            this.diagnosticsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetVNCPasswordToolStripMenuItem,
            this.toolStripSeparatorDiagnostics,
            this.computerInfoToolStripMenuItem,
            this.logsToolStripMenuItem});
            this.diagnosticsToolStripMenuItem.Name = "diagnosticsToolStripMenuItem";
            this.diagnosticsToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.diagnosticsToolStripMenuItem.Text = "Diagnostics";
            this.diagnosticsToolStripMenuItem.DropDownOpened += new System.EventHandler(this.diagnosticsToolStripMenuItem_DropDownOpened);
            // 
            // resetVNCPasswordToolStripMenuItem
            // 
            this.resetVNCPasswordToolStripMenuItem.Name = "resetVNCPasswordToolStripMenuItem";
            this.resetVNCPasswordToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.resetVNCPasswordToolStripMenuItem.Text = "Reset VNC Password...";
            this.resetVNCPasswordToolStripMenuItem.Click += new System.EventHandler(this.resetVNCPasswordToolStripMenuItem_Click);
            // 
            // toolStripSeparatorDiagnostics
            // 
            this.toolStripSeparatorDiagnostics.Name = "toolStripSeparatorDiagnostics";
            this.toolStripSeparatorDiagnostics.Size = new System.Drawing.Size(198, 6);
            // 
            // computerInfoToolStripMenuItem
            // 
            this.computerInfoToolStripMenuItem.Name = "computerInfoToolStripMenuItem";
            this.computerInfoToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.computerInfoToolStripMenuItem.Text = "User and Computer Info";
            this.computerInfoToolStripMenuItem.Click += new System.EventHandler(this.computerInfoToolStripMenuItem_Click);
            // 
            // logsToolStripMenuItem
            // 
            this.logsToolStripMenuItem.Name = "logsToolStripMenuItem";
            this.logsToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.logsToolStripMenuItem.Text = "Logs";
            this.logsToolStripMenuItem.Click += new System.EventHandler(this.logsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(193, 6);
            // 
            // advancedOptionsToolStripMenuItem
            // 
            this.advancedOptionsToolStripMenuItem.Name = "advancedOptionsToolStripMenuItem";
            this.advancedOptionsToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.advancedOptionsToolStripMenuItem.Text = "Advanced Options";
            this.advancedOptionsToolStripMenuItem.Click += new System.EventHandler(this.advancedOptionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(193, 6);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(196, 22);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // XmppGroupBox
            // 
            this.XmppGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.XmppGroupBox.BackColor = System.Drawing.SystemColors.Window;
            this.XmppGroupBox.Controls.Add(this.XmppPasswordTextBox);
            this.XmppGroupBox.Controls.Add(this.XmppLoginTextBox);
            this.XmppGroupBox.Controls.Add(this.PasswordLabel);
            this.XmppGroupBox.Controls.Add(this.Emaillabel);
            this.XmppGroupBox.Controls.Add(this.ConnectionButton);
            this.XmppGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.XmppGroupBox.Location = new System.Drawing.Point(18, 105);
            this.XmppGroupBox.Name = "XmppGroupBox";
            this.XmppGroupBox.Size = new System.Drawing.Size(211, 180);
            this.XmppGroupBox.TabIndex = 1;
            this.XmppGroupBox.TabStop = false;
            this.XmppGroupBox.Text = "Google Account";
            this.XmppGroupBox.Visible = false;
            // 
            // XmppPasswordTextBox
            // 
            this.XmppPasswordTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.configBindingSource, "XmppPassword", true));
            this.XmppPasswordTextBox.Location = new System.Drawing.Point(15, 91);
            this.XmppPasswordTextBox.Name = "XmppPasswordTextBox";
            this.XmppPasswordTextBox.PasswordChar = '*';
            this.XmppPasswordTextBox.Size = new System.Drawing.Size(181, 20);
            this.XmppPasswordTextBox.TabIndex = 4;
            this.XmppPasswordTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.XmppPasswordTextBox_PreviewKeyDown);
            // 
            // configBindingSource
            // 
            this.configBindingSource.DataSource = typeof(Dradavio.SharedConfig);
            // 
            // XmppLoginTextBox
            // 
            this.XmppLoginTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.configBindingSource, "XmppLogin", true));
            this.XmppLoginTextBox.Location = new System.Drawing.Point(15, 40);
            this.XmppLoginTextBox.Name = "XmppLoginTextBox";
            this.XmppLoginTextBox.Size = new System.Drawing.Size(181, 20);
            this.XmppLoginTextBox.TabIndex = 3;
            this.XmppLoginTextBox.Validated += new System.EventHandler(this.XmppLoginTextBox_Validated);
            this.XmppLoginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.XmppLoginTextBox_Validating);
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(15, 75);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(56, 13);
            this.PasswordLabel.TabIndex = 2;
            this.PasswordLabel.Text = "Password:";
            // 
            // Emaillabel
            // 
            this.Emaillabel.AutoSize = true;
            this.Emaillabel.Location = new System.Drawing.Point(15, 21);
            this.Emaillabel.Name = "Emaillabel";
            this.Emaillabel.Size = new System.Drawing.Size(35, 13);
            this.Emaillabel.TabIndex = 1;
            this.Emaillabel.Text = "Email:";
            // 
            // ConnectionButton
            // 
            this.ConnectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConnectionButton.Location = new System.Drawing.Point(67, 140);
            this.ConnectionButton.Name = "ConnectionButton";
            this.ConnectionButton.Size = new System.Drawing.Size(76, 23);
            this.ConnectionButton.TabIndex = 2;
            this.ConnectionButton.Text = "Connect";
            this.ConnectionButton.UseVisualStyleBackColor = true;
            this.ConnectionButton.Click += new System.EventHandler(this.ConnectionButton_Click);
            // 
            // labelStatusInLogin
            // 
            this.labelStatusInLogin.AutoSize = true;
            this.labelStatusInLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labelStatusInLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatusInLogin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelStatusInLogin.Location = new System.Drawing.Point(124, 80);
            this.labelStatusInLogin.Name = "labelStatusInLogin";
            this.labelStatusInLogin.Size = new System.Drawing.Size(0, 13);
            this.labelStatusInLogin.TabIndex = 6;
            this.labelStatusInLogin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelStatusInLogin.Visible = false;
            // 
            // xmppLoginErrorProvider
            // 
            this.xmppLoginErrorProvider.ContainerControl = this;
            // 
            // linkOptions
            // 
            this.linkOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkOptions.AutoSize = true;
            this.linkOptions.Location = new System.Drawing.Point(193, 9);
            this.linkOptions.Name = "linkOptions";
            this.linkOptions.Size = new System.Drawing.Size(43, 13);
            this.linkOptions.TabIndex = 13;
            this.linkOptions.TabStop = true;
            this.linkOptions.Text = "Options";
            this.linkOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOptions_LinkClicked);
            // 
            // pictureLogo
            // 
            this.pictureLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureLogo.Image = global::Dradavio.Properties.Resources.LogoType;
            this.pictureLogo.Location = new System.Drawing.Point(49, 43);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(151, 50);
            this.pictureLogo.TabIndex = 12;
            this.pictureLogo.TabStop = false;
            // 
            // panelConfigNotify
            // 
            this.panelConfigNotify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelConfigNotify.BackColor = System.Drawing.SystemColors.Window;
            this.panelConfigNotify.Controls.Add(this.labelRunConfigMsg);
            this.panelConfigNotify.Controls.Add(this.buttonConfigWizard);
            this.panelConfigNotify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelConfigNotify.Location = new System.Drawing.Point(18, 100);
            this.panelConfigNotify.Name = "panelConfigNotify";
            this.panelConfigNotify.Size = new System.Drawing.Size(211, 150);
            this.panelConfigNotify.TabIndex = 5;
            // 
            // labelRunConfigMsg
            // 
            this.labelRunConfigMsg.AutoSize = true;
            this.labelRunConfigMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRunConfigMsg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelRunConfigMsg.Location = new System.Drawing.Point(52, 45);
            this.labelRunConfigMsg.Name = "labelRunConfigMsg";
            this.labelRunConfigMsg.Size = new System.Drawing.Size(105, 13);
            this.labelRunConfigMsg.TabIndex = 1;
            this.labelRunConfigMsg.Text = "Setup your computer";
            // 
            // buttonConfigWizard
            // 
            this.buttonConfigWizard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConfigWizard.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonConfigWizard.Location = new System.Drawing.Point(42, 70);
            this.buttonConfigWizard.Name = "buttonConfigWizard";
            this.buttonConfigWizard.Size = new System.Drawing.Size(127, 23);
            this.buttonConfigWizard.TabIndex = 2;
            this.buttonConfigWizard.Text = "Start Automatic Setup";
            this.buttonConfigWizard.UseVisualStyleBackColor = true;
            this.buttonConfigWizard.Click += new System.EventHandler(this.buttonConfigWizard_Click);
            // 
            // panelStatus
            // 
            this.panelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelStatus.BackColor = System.Drawing.SystemColors.Window;
            this.panelStatus.Controls.Add(this.pictureBoxProcessingGif);
            this.panelStatus.Controls.Add(this.labelLoginName);
            this.panelStatus.Controls.Add(this.buttonInStatusMessage);
            this.panelStatus.Controls.Add(this.labelConnectionStatus);
            this.panelStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelStatus.Location = new System.Drawing.Point(18, 100);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(211, 180);
            this.panelStatus.TabIndex = 12;
            this.panelStatus.Visible = false;
            // 
            // labelLoginName
            // 
            this.labelLoginName.AutoEllipsis = true;
            this.labelLoginName.AutoSize = true;
            this.labelLoginName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoginName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelLoginName.Location = new System.Drawing.Point(105, 30);
            this.labelLoginName.Name = "labelLoginName";
            this.labelLoginName.Size = new System.Drawing.Size(0, 16);
            this.labelLoginName.TabIndex = 13;
            this.labelLoginName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonInStatusMessage
            // 
            this.buttonInStatusMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonInStatusMessage.Location = new System.Drawing.Point(68, 145);
            this.buttonInStatusMessage.Name = "buttonInStatusMessage";
            this.buttonInStatusMessage.Size = new System.Drawing.Size(75, 23);
            this.buttonInStatusMessage.TabIndex = 12;
            this.buttonInStatusMessage.Text = "Disconnect";
            this.buttonInStatusMessage.UseVisualStyleBackColor = true;
            this.buttonInStatusMessage.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // labelConnectionStatus
            // 
            this.labelConnectionStatus.AutoSize = true;
            this.labelConnectionStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelConnectionStatus.Location = new System.Drawing.Point(76, 60);
            this.labelConnectionStatus.Name = "labelConnectionStatus";
            this.labelConnectionStatus.Size = new System.Drawing.Size(59, 13);
            this.labelConnectionStatus.TabIndex = 1;
            this.labelConnectionStatus.Text = "Processing";
            this.labelConnectionStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // linkStatusInLogin
            // 
            this.linkStatusInLogin.ActiveLinkColor = System.Drawing.Color.Blue;
            this.linkStatusInLogin.AutoSize = true;
            this.linkStatusInLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.linkStatusInLogin.Location = new System.Drawing.Point(124, 80);
            this.linkStatusInLogin.Name = "linkStatusInLogin";
            this.linkStatusInLogin.Size = new System.Drawing.Size(0, 13);
            this.linkStatusInLogin.TabIndex = 14;
            this.linkStatusInLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStatusInLogin_LinkClicked);
            // 
            // panelVNCProblem
            // 
            this.panelVNCProblem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelVNCProblem.BackColor = System.Drawing.SystemColors.Window;
            this.panelVNCProblem.Controls.Add(this.labelVNCProblem);
            this.panelVNCProblem.Controls.Add(this.buttonVNCProblem);
            this.panelVNCProblem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelVNCProblem.Location = new System.Drawing.Point(18, 100);
            this.panelVNCProblem.Name = "panelVNCProblem";
            this.panelVNCProblem.Size = new System.Drawing.Size(211, 150);
            this.panelVNCProblem.TabIndex = 15;
            // 
            // labelVNCProblem
            // 
            this.labelVNCProblem.AutoEllipsis = true;
            this.labelVNCProblem.AutoSize = true;
            this.labelVNCProblem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labelVNCProblem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVNCProblem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelVNCProblem.Location = new System.Drawing.Point(43, 45);
            this.labelVNCProblem.Name = "labelVNCProblem";
            this.labelVNCProblem.Size = new System.Drawing.Size(124, 13);
            this.labelVNCProblem.TabIndex = 1;
            this.labelVNCProblem.Text = "Problem with VNC server";
            // 
            // buttonVNCProblem
            // 
            this.buttonVNCProblem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonVNCProblem.AutoSize = true;
            this.buttonVNCProblem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonVNCProblem.Location = new System.Drawing.Point(42, 72);
            this.buttonVNCProblem.Name = "buttonVNCProblem";
            this.buttonVNCProblem.Size = new System.Drawing.Size(127, 23);
            this.buttonVNCProblem.TabIndex = 2;
            this.buttonVNCProblem.Text = "Fix it";
            this.buttonVNCProblem.UseVisualStyleBackColor = true;
            this.buttonVNCProblem.Click += new System.EventHandler(this.buttonVNCProblem_Click);
            // 
            // pictureBoxProcessingGif
            // 
            this.pictureBoxProcessingGif.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxProcessingGif.Image")));
            this.pictureBoxProcessingGif.Location = new System.Drawing.Point(20, 60);
            this.pictureBoxProcessingGif.Name = "pictureBoxProcessingGif";
            this.pictureBoxProcessingGif.Size = new System.Drawing.Size(16, 11);
            this.pictureBoxProcessingGif.TabIndex = 14;
            this.pictureBoxProcessingGif.TabStop = false;
            // 
            // MainView
            // 
            this.AcceptButton = this.ConnectionButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(248, 317);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.labelStatusInLogin);
            this.Controls.Add(this.linkStatusInLogin);
            this.Controls.Add(this.XmppGroupBox);
            this.Controls.Add(this.linkOptions);
            this.Controls.Add(this.pictureLogo);
            this.Controls.Add(this.panelVNCProblem);
            this.Controls.Add(this.panelConfigNotify);
            this.ForeColor = System.Drawing.SystemColors.Window;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jump Desktop";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.ConnectUI_Load);
            this.Activated += new System.EventHandler(this.MainView_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Connect_FormClosing);
            this.tasksMenuStrip.ResumeLayout(false);
            this.XmppGroupBox.ResumeLayout(false);
            this.XmppGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xmppLoginErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.panelConfigNotify.ResumeLayout(false);
            this.panelConfigNotify.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.panelVNCProblem.ResumeLayout(false);
            this.panelVNCProblem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProcessingGif)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.configBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private NotifyIcon notifyIcon;
        private GroupBox XmppGroupBox;
        private Label PasswordLabel;
        private Label Emaillabel;
        private Button ConnectionButton;
        private BindingSource configBindingSource;
        private ErrorProvider xmppLoginErrorProvider;
        private LinkLabel linkOptions;
        private ContextMenuStrip tasksMenuStrip;
        private ToolStripMenuItem viewerToolStripMenuItem;
        private ToolStripMenuItem computerInfoToolStripMenuItem;
        private ToolStripMenuItem logsToolStripMenuItem;
        private ToolStripMenuItem configurationWizardToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparatorDiagnostics;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem advancedOptionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem exitToolStripMenuItem1;
       private MaskedTextBox XmppPasswordTextBox;
       private TextBox XmppLoginTextBox;
       private Panel panelConfigNotify;
       private Label labelRunConfigMsg;
       private Button buttonConfigWizard;
       private PictureBox pictureLogo;
       private Panel panelStatus;
       private Label labelConnectionStatus;
       private Button buttonInStatusMessage;
       private Label labelStatusInLogin;
        private Label labelLoginName;
        private LinkLabel linkStatusInLogin;
    private ToolStripMenuItem diagnosticsToolStripMenuItem;
    private ToolStripMenuItem resetVNCPasswordToolStripMenuItem;
    private Panel panelVNCProblem;
    private Label labelVNCProblem;
    private Button buttonVNCProblem;
    private PictureBox pictureBoxProcessingGif;
    }
}
