/*
 * Runs the main tray window of the remote-access service: it owns the notify icon and its menu,
 * shows one of four panels (VNC problem, setup prompt, connection status or login) chosen from the
 * server state and the shared config, and starts the companion executables from the install
 * folder. Server and VNC-scanner events can arrive on other threads, so their handlers re-post
 * themselves with BeginInvoke before they touch controls. One instance per session is kept through
 * a named event: ShouldRunThisInstance either signals an existing owner or creates the event, Load
 * registers a wait on it that restores the window, and CleanUpSingleInstanceEvent releases it.
 * When the user closes the window it only hides to the tray; the close goes ahead and saves the
 * config only after ExitTrayApp clears shouldMinimizeOnClose or when Windows closes the form for
 * another reason.
 */
using System;
using System.Threading;
using System.Net;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using JumpCommon;

namespace Dradavio
{
   public partial class MainView : Form
   {
      IConnectServer server;
      IBonjourPublisher bonjour;
      ILogRetriever logService;
      SharedConfig remoteConfig;
      UpdateCheck updateChecker;
      VncScanner mVncScanner;
      /// <summary>
      /// True once a VNC-problem balloon has been shown while the window is hidden;
      /// RestoreFromTaskbar clears it, so at most one balloon appears per hidden period.
      /// </summary>
      bool mBalloonTipShown;

      delegate void VoidZeroArgumentDelegate();

      static void LaunchAppFromInstallDir(string exeName)
      {
         LaunchAppFromInstallDir(exeName, null);
      }

      /// <summary>
      /// The path is built from the entry assembly's folder, so the helper executables must sit
      /// beside the running exe. A missing file also raises Win32Exception and is swallowed by the
      /// same catch, so the launch then silently does nothing.
      /// </summary>
      static void LaunchAppFromInstallDir(string exeName, string arguments)
      {
         string binDir = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

         try {
            new Process()
            { 
               StartInfo = {
                  FileName = binDir + @"\" + exeName, 
                  Arguments = arguments
               }
            }.Start();
         }
         catch (Win32Exception) {} // Catch cancel from UAC

      }

      static void LaunchWizardApp(string arg)
      {
          LaunchAppFromInstallDir(@"JumpWizard.exe", arg);
      }

      static void LaunchWizardApp()
      {
         LaunchAppFromInstallDir(@"JumpWizard.exe");
      }

      static void LaunchResetVNCPassword()
      {
         LaunchAppFromInstallDir(@"JumpWizard.exe", "resetpassword");
      }

      static void LaunchViewerApp()
      {
         LaunchAppFromInstallDir(@"JumpWinClient.exe");
      }

      /// <summary>
      /// Set only when launched from autorun; Load then hides the form instead of restoring it.
      /// </summary>
      bool shouldForceHideOnLaunch = false;
      /// <summary>
      /// Cleared only by ExitTrayApp; while it is true, a user close is turned into a hide in
      /// Connect_FormClosing.
      /// </summary>
      bool shouldMinimizeOnClose = true;

      /// <summary>
      /// Holds the single open log window, or null; the FormClosed handler resets it so the next
      /// request builds a new one.
      /// </summary>
      LogView loggingDialog = null;

      /// <summary>
      /// Created by ShouldRunThisInstance when this process is the first instance; Load waits on
      /// it, so that call has to happen before the form loads.
      /// </summary>
      EventWaitHandle singleInstanceEvent = null;

      //
      // CONSTRUCTORS
      //
      public MainView(bool noRemoteService, bool oobe, bool launchedFromAutorun)
      {
         InitializeComponent();

         // noRemoteService is passed through to pick the service host; every service this form
         // uses comes from that one host.
         IServerServices serviceHost = ServicesHost.GetServiceHost(noRemoteService);
         server = serviceHost.GetConnectServer();
         bonjour = serviceHost.GetBonjourPublisher();
         logService = serviceHost.GetLoggingService();
         remoteConfig = serviceHost.GetConfig();
         
         // These events may fire off the UI thread; the handlers marshal themselves back before
         // touching controls.
         server.StateUpdated += new ConnectServerStateUpdatedDelegate(server_StateUpdated);
         bonjour.StateUpdated += new BonjourPublisherUpdatedDelegate(bonjour_StateUpdated);

         updateChecker = new UpdateCheck();

         if (launchedFromAutorun)
         {
            shouldForceHideOnLaunch = true;
         }

         // The scanner reads the same config object, and its events drive the VNC error panel or
         // the tray balloon.
         mVncScanner = new VncScanner(remoteConfig);
         mVncScanner.VncIsMissing += new VncIsMissingEventHandler(VncScanner_VncIsMissing);
         mVncScanner.VncIsFixed   += new VncIsFixedEventHandler(VncScanner_VncIsFixed);

         mBalloonTipShown = false;

      }
      
      public void bonjour_StateUpdated()
      {
         // do nothing
      }

      /// <summary>
      /// When called from another thread, the same method is queued with BeginInvoke and runs again
      /// on the UI thread, where InvokeRequired is false and the icon and panel are refreshed.
      /// </summary>
      public void server_StateUpdated()
      {
         if (this.InvokeRequired) {
            this.BeginInvoke(new ConnectServerStateUpdatedDelegate(server_StateUpdated));
         } else {
            UpdateIconFromServerState();
            ShowAppropriateMessageOnForm();
         }
      }

      //
      // Handle UI events
      //

      private void ConnectUI_Load(object sender, EventArgs e)
      {
         // Runs once: Mono raises Load again each time the window is re-created and shown
         this.Load -= ConnectUI_Load;

         // Bind the conifig object to the UI
         configBindingSource.DataSource = remoteConfig;
         // Shows the working icon until the first server state update replaces it in
         // UpdateIconFromServerState.
         notifyIcon.Icon = Dradavio.Properties.Resources.IconWorking;
         
         // Timeout -1 waits forever, and executeOnlyOnce false keeps the wait registered, so every
         // Set from a later launch restores this window; the callback runs on a pool thread, hence
         // the BeginInvoke.
         ThreadPool.RegisterWaitForSingleObject(singleInstanceEvent, (s, b) => {
            this.BeginInvoke((VoidZeroArgumentDelegate)(this.RestoreFromTaskbar));
         }, null, -1, false);


         // Both are done once Load has finished: Mono undoes a Hide during Load when it shows the
         // form, and the restore re-creates the window (see RestoreFromTaskbar).
         if (shouldForceHideOnLaunch) 
            this.BeginInvoke((VoidZeroArgumentDelegate)(this.MinimizeToTaskbar));
         else
            this.BeginInvoke((VoidZeroArgumentDelegate)(this.RestoreFromTaskbar));
         
         ShowAppropriateMessageOnForm();

         // Keeps the autorun registry entry in step with the AutoConnectOnStart setting each time
         // the form loads.
         Win32API.UpdateAutoRunKey("Jump Desktop", remoteConfig.AutoConnectOnStart);

         ManageVncScanner();

         // Runs on its own thread so the web request does not block Load.
         CheckForVncUpdate();
      }

      /// <summary>
      /// A scanner problem only matters while VNC is enabled; with VNC off the error is never
      /// shown.
      /// </summary>
      bool NeedToDisplayVncError {
         get { return mVncScanner.VncHasProblem && remoteConfig.VncEnabled; }
      }
      /// <summary>
      /// Panels are chosen in priority order: a VNC problem first, then the setup prompt when
      /// neither RDP nor VNC is enabled, then the status panel for any non-disconnected state, and
      /// the login box otherwise.
      /// </summary>
      void ShowAppropriateMessageOnForm()
      {
         if (NeedToDisplayVncError) {
            ShowVncErrorMessage();
         } else if (!remoteConfig.RdpEnabled && !remoteConfig.VncEnabled) {
            ShowConfigNotification();
         }
         else if (server.GetStateInformation().state != ConnectServerState.Disconnected) {
            ShowStatusMsg();
         } else {
            ShowLoginMsg();
         }
      }

      void ShowVncErrorMessage() {
         panelConfigNotify.Visible = false;
         panelStatus.Visible = false;
         XmppGroupBox.Visible = false;
         HideStatusMessages();

         panelVNCProblem.Visible = true;
      }

      /// <summary>
      /// Both the plain label and the link sit at the same spot, so each panel switch hides both
      /// and ShowLoginMsg reveals at most one.
      /// </summary>
      void HideStatusMessages()
      {
         labelStatusInLogin.Visible = false;
         linkStatusInLogin.Visible = false;
      }

      void ShowLoginMsg()
      {
         panelConfigNotify.Visible = false;
         panelStatus.Visible = false;
         XmppGroupBox.Visible = true;
         HideStatusMessages();
         panelVNCProblem.Visible = false;

         // The sub-error is only shown through the link in the default branch, and only when it is
         // non-zero.
         int    suberror   = server.GetStateInformation().subError;

         // None shows no message, bad or missing credentials use the label, and any other error
         // uses the link, whose click opens a support page with the sub-error code.
         switch (server.GetStateInformation().error)
         {
            case ConnectServerError.None:
               break;
            
            case ConnectServerError.BadCredentials:
               labelStatusInLogin.Text = Properties.Resources.StringBadCreds;
               labelStatusInLogin.Visible = true;
               break;
            
            case ConnectServerError.CredsUnavailable:
               labelStatusInLogin.Text = Properties.Resources.StringEnterCreds;
               labelStatusInLogin.Visible = true;
               break;
            
            default:
               if (suberror != 0) {
                  linkStatusInLogin.Text = String.Format(Properties.Resources.StringGeneralXmppErrorFormatString, 
                                                       server.GetStateInformation().subError);
                  linkStatusInLogin.Visible = true;
               }
               break;
         }

         WinFormTools.PlaceControlInCenter(labelStatusInLogin);
         WinFormTools.PlaceControlInCenter(linkStatusInLogin);
      }

      void ShowStatusMsg()
      {
         panelConfigNotify.Visible = false;
         panelStatus.Visible = true;
         XmppGroupBox.Visible = false;
         HideStatusMessages();
         panelVNCProblem.Visible = false;

         // An empty or null login leaves whatever text the label already had.
         if ((remoteConfig.XmppLogin != null) && (remoteConfig.XmppLogin != "")) {
            labelLoginName.Text = remoteConfig.XmppLogin;
         }
         WinFormTools.PlaceControlInCenter(labelLoginName);

         ConnectServerStateInfo state = server.GetStateInformation();
         switch (state.state)
         {
            case ConnectServerState.Connecting:
               buttonInStatusMessage.Text = Properties.Resources.StringCancelSignIn;
               labelConnectionStatus.Text = Properties.Resources.StringStatusStarting;
               WinFormTools.PlaceControlInCenter(labelConnectionStatus);
               pictureBoxProcessingGif.Visible = true;
               // The spinner sits just left of the centred label: with the label at X 76 and a
               // 16-pixel-wide image, the spinner goes to 76 − 16 − 2 = 58, on the label's row.
               pictureBoxProcessingGif.Location = new System.Drawing.Point(labelConnectionStatus.Location.X - (int) pictureBoxProcessingGif.Image.PhysicalDimension.Width - 2, labelConnectionStatus.Location.Y);
               break;
            
            case ConnectServerState.Connected:
               buttonInStatusMessage.Text = Properties.Resources.StringSignOff;
               labelConnectionStatus.Text = Properties.Resources.StringStatusStarted;
               WinFormTools.PlaceControlInCenter(labelConnectionStatus);
               pictureBoxProcessingGif.Visible = false;
               break;
            
            // A disconnect that lands between the caller's check and this switch is handed back to
            // the selector, which then shows the login box.
            case ConnectServerState.Disconnected:
               ShowAppropriateMessageOnForm();
               break;
         }
      }

      void ShowConfigNotification()
      {
         panelConfigNotify.Visible = true;
         panelStatus.Visible = false;
         XmppGroupBox.Visible = false;
         HideStatusMessages();
         panelVNCProblem.Visible = false;
      }

      /// <summary>
      /// Keeps a single log window: a second request only brings the existing one to the front.
      /// </summary>
      void ShowOrRestoreLogDialog()
      {
         if (loggingDialog == null)
         {
            loggingDialog = new LogView(logService);
            loggingDialog.FormClosed += (sender, e) =>
            {
               loggingDialog = null;
            };
            loggingDialog.Show();
         } else {
            loggingDialog.BringToFront();
         }
      }

      private void UpdateIconFromServerState()
      {
         ConnectServerStateInfo state = server.GetStateInformation();

         switch (state.state)
         {
            //
            // Display Icon
            //
            case ConnectServerState.Connecting:
               notifyIcon.Icon = Dradavio.Properties.Resources.IconWorking;
               notifyIcon.Text = Properties.Resources.StringStatusStarting;
               return;
            case ConnectServerState.Disconnected:
               notifyIcon.Icon = Dradavio.Properties.Resources.IconError;
               // A disconnect without an error reads as stopped; any recorded error reads as an
               // error, though both use the error icon.
               notifyIcon.Text  = state.error == ConnectServerError.None 
                  ? Properties.Resources.StringStatusStopped : Properties.Resources.StringStatusError;
               return;
            case ConnectServerState.Connected:
               notifyIcon.Icon = Dradavio.Properties.Resources.IconOk;
               notifyIcon.Text = Properties.Resources.StringStatusStarted;
               return;
         }
      }

      /// <summary>
      /// Hides the window and drops its taskbar button, leaving only the tray icon.
      /// </summary>
      void MinimizeToTaskbar()
      {
         this.Hide();
         this.ShowInTaskbar = false;
      }

      void ExitTrayApp()
      {
         shouldMinimizeOnClose = false;
         this.Close();
      }

      void RestoreFromTaskbar()
      {
				// Changing ShowInTaskbar re-creates the window. Under Mono a window re-created while it
				// shows never shows the controls that were hidden until then, so it is hidden first.
				if (!this.ShowInTaskbar)
					this.Hide();
				this.ShowInTaskbar = true;
				this.Show();
				// The designer starts the form minimized, so the normal state is set after Show;
				// SetForegroundWindow then raises it above other apps.
				WindowState = FormWindowState.Normal;
				Win32API.SetForegroundWindow(this.Handle);

				ShowAppropriateMessageOnForm();
        mBalloonTipShown = false;
      }

		private void logToolStripMenuItem_Click(object sender, EventArgs e)
		{
            ShowOrRestoreLogDialog();
		}

		private void settingsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			RestoreFromTaskbar();
		}

   private void Connect_FormClosing(object sender, FormClosingEventArgs e)
   {
      // Only a user close is turned into a hide; shutdown and other close reasons fall through and
      // save the config.
      if (shouldMinimizeOnClose && e.CloseReason == CloseReason.UserClosing)
      {
           MinimizeToTaskbar();
           e.Cancel = true;
      }
      else
      {
         remoteConfig.Save();
      }
   }

   private void CloseButton_Click(object sender, EventArgs e)
   {
      MinimizeToTaskbar();
   }

    private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        RestoreFromTaskbar();
    }

   private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
   {
      ExitTrayApp();
   }

   /// <summary>
   /// Acts as a toggle: a pending or live connection is stopped, while a disconnected server first
   /// has the config saved and then starts connecting.
   /// </summary>
   private void ConnectionButton_Click(object sender, EventArgs e)
   {
        ConnectServerStateInfo stateInfo = server.GetStateInformation();
        
        switch (stateInfo.state)
        {
            case ConnectServerState.Connecting:
            case ConnectServerState.Connected:
               server.Stop();
               break;

            case ConnectServerState.Disconnected:
               remoteConfig.Save();
               server.StartConnect();
               break;
         }
   }

   // To keep the label enabled property in sync with check box
   private void XmppEnabledCheckBox_EnabledChanged(object sender, EventArgs e)
   {
      XmppPasswordTextBox.Enabled = XmppLoginTextBox.Enabled;
   }

   private void XmppEnabledCheckBox_CheckedChanged(object sender, EventArgs e)
   {
      XmppEnabledCheckBox_EnabledChanged(sender, e);
   }

   /// <summary>
   /// If a previous instance created the named event, it is signalled so that instance restores its
   /// window, and this one should exit; otherwise this process creates the auto-reset event and
   /// becomes the owner.
   /// </summary>
   public bool ShouldRunThisInstance()
   {
      String singleInstanceEventName = @"Local\Jump Desktop";

      try {
         EventWaitHandle.OpenExisting(singleInstanceEventName).Set();
         return false;
      } 
      catch (WaitHandleCannotBeOpenedException) {
         // This happens when the event doesn't exist, so the server isn't running.
         singleInstanceEvent = new EventWaitHandle(false, EventResetMode.AutoReset, singleInstanceEventName);
      }

      return true;

   }

   /// <summary>
   /// Disposing the handle releases this process's hold on the named event, so once no handle is
   /// open, a later launch no longer finds it and runs as the first instance.
   /// </summary>
   public void CleanUpSingleInstanceEvent()
   {
      if (singleInstanceEvent != null) {
         singleInstanceEvent.SafeWaitHandle.Dispose();
         singleInstanceEvent = null;
      }
   }

   
   /// <summary>
   /// The first key press into an unedited box clears the text loaded from the config, so typing
   /// replaces the stored password rather than appending to it; Modified is then true and later
   /// keys are left alone.
   /// </summary>
   private void XmppPasswordTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
   {
      if (!XmppPasswordTextBox.Modified)
         XmppPasswordTextBox.Text = "";
   }

   private void XmppLoginTextBox_Validating(object sender, CancelEventArgs e)
   {
      // An empty char array makes TrimEnd and TrimStart strip white space.
      XmppLoginTextBox.Text = XmppLoginTextBox.Text
         .TrimEnd(new char[] { })
         .TrimStart(new char[] { });

      if (XmppLoginTextBox.Text.Length > 0 && !(XmppLoginTextBox.Text.Contains("@") && XmppLoginTextBox.Text.Contains(".")))
      {
         xmppLoginErrorProvider.SetError(XmppLoginTextBox, Dradavio.Properties.Resources.StringBadEmail);
         e.Cancel = true;
      }
   }

   private void XmppLoginTextBox_Validated(object sender, EventArgs e)
   {
      // Runs only after a validation that was not cancelled, clearing any earlier error icon.
      xmppLoginErrorProvider.SetError(XmppLoginTextBox, "");
   }

   private void linkOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
   {
      // The menu opens just below the link, converted from form client coordinates to screen
      // coordinates.
      Point menuLocation = new Point(linkOptions.Location.X, linkOptions.Location.Y + linkOptions.Size.Height);
      tasksMenuStrip.Show(this.PointToScreen(menuLocation));
   }

   private void viewerToolStripMenuItem_Click(object sender, System.EventArgs e)
   {
      LaunchViewerApp();
   }

    

   private void logsToolStripMenuItem_Click(object sender, EventArgs e)
   {
      ShowOrRestoreLogDialog();
   }

   private void advancedOptionsToolStripMenuItem_Click(object sender, EventArgs e)
   {
       Advanced advForm = new Advanced(remoteConfig);
       advForm.AdvancedFormClosedEvent += new AdvancedFormClosedEventHandler(advanced_AdvancedFormClosedEvent);

       // ShowInTaskbar is true only while the window is restored, so the dialog is centred on it
       // then and on the screen when the app sits in the tray.
       if (ShowInTaskbar)
       {
           advForm.Location=WinFormTools.CalculateCenterParent(this.Location, advForm.Size, this.Size);
       }
       else
       {
           advForm.StartPosition = FormStartPosition.CenterScreen;
       }

       // The dialog is modal, so Bonjour publishing restarts only after it closes.
       advForm.ShowDialog();

       bonjour.StartPublish();
   }

   /// <summary>
   /// The Advanced dialog can toggle VncEnabled, so the scanner is started or stopped again to
   /// match, and the panel follows the servers that are now enabled.
   /// </summary>
   void advanced_AdvancedFormClosedEvent()
   {
       ManageVncScanner();
       ShowAppropriateMessageOnForm();
   }

   void BackgroundVncCheckForUpdate()
   {
      try {
         var vnc = new TightVnc();

         // The update check runs only when VNC is enabled and the server is installed; the
         // metadata is downloaded, parsed and compared with the installed version.
         if (remoteConfig.VncEnabled && vnc.IsInstalled()) {
            byte[] downloadDataBytes;
            using (WebClient webClient = new WebClient())
               downloadDataBytes = webClient.DownloadData(new Uri(vnc.DownloadMetaUrl));
            IVncServerDownloadMeta downloadMeta = vnc.ParseDownloadMeta(downloadDataBytes);

            if (downloadMeta != null && vnc.RequiresUpdate(downloadMeta)) {
               // Invoke blocks this background thread until the prompt code on the UI thread has
               // finished, including any modal dialog.
               this.Invoke(  // Invoke because we want to interact with a Form
                  (MethodInvoker)(() => {
                     var vncUpdatePrompt = new VncUpdatePrompt();
                     
                     vncUpdatePrompt.StartPosition = FormStartPosition.CenterParent;

                     // The prompt decides whether enough time has passed since the last reminder;
                     // if not, nothing is shown and the window stays as it was.
                     if (vncUpdatePrompt.HasLastRemindTimeExpired()) {
                        vncUpdatePrompt.VncUpdateClicked += () => {
                           // Start the installer
                           LaunchWizardApp(@"vnc");
                        };

                        RestoreFromTaskbar();
                        vncUpdatePrompt.ShowDialog(this);
                     }
                  })
               );
            }
         }
      }
      catch (Exception) {} // Don't bug the user if something goes wrong

   }

   private void CheckForVncUpdate()
   {
      new Thread(BackgroundVncCheckForUpdate).Start();
   }

   /// <summary>
   /// Called at load and after the Advanced dialog closes, so the scanner runs exactly while VNC is
   /// enabled.
   /// </summary>
   private void ManageVncScanner()
   {
       if (remoteConfig.VncEnabled) {
           mVncScanner.StartScan();
       } else {
           mVncScanner.StopScan();
       }
   }

    private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
    {
        ExitTrayApp();
   }

    private void configurationWizardToolStripMenuItem_Click(object sender, EventArgs e)
    {
        LaunchWizardApp();
    }

   private void computerInfoToolStripMenuItem_Click(object sender, EventArgs e)
   {
      var infoForm = new InfoBox();

      infoForm.StartPosition = FormStartPosition.CenterParent;
      infoForm.ShowDialog(this);
   }

   private void buttonConfigWizard_Click(object sender, EventArgs e)
   {
      LaunchWizardApp();
   }

   /// <summary>
   /// Unlike ConnectionButton_Click this only stops; in the disconnected state it does nothing.
   /// </summary>
   private void buttonDisconnect_Click(object sender, EventArgs e)
   {
      ConnectServerStateInfo stateInfo = server.GetStateInformation();

      switch (stateInfo.state)
      {
         case ConnectServerState.Connecting:
         case ConnectServerState.Connected:
            server.Stop();
            break;
      }
   }

  private void linkStatusInLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      int    suberror = 0;

      if (server != null)
      {
         suberror = server.GetStateInformation().subError;
      }
      // The server's sub-error code, or 0 without a server, is appended to a support address that
      // the shell opens in the default browser.
      Process.Start("http://vendor.example/support/loginerror?platform=win&suberror=" + suberror);
    }

  private void diagnosticsToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
  {
    // Resetting the password is offered only when VNC is enabled and the scanner reports TightVNC
    // as the server in use.
    if (remoteConfig.VncEnabled && VncScanner.IsTightVncUsedForJump(remoteConfig)) {
      resetVNCPasswordToolStripMenuItem.Enabled = true;
    } else {
      resetVNCPasswordToolStripMenuItem.Enabled = false;
    }
  }

  private void resetVNCPasswordToolStripMenuItem_Click(object sender, EventArgs e)
  {
    LaunchResetVNCPassword();
  } 

    private void buttonVNCProblem_Click(object sender, EventArgs e)
    {
        LaunchWizardApp(@"vnc");
    }

    private void MainView_Activated(object sender, EventArgs e)
    {
        // Refresh the messages on the form, because they might have changed
        ShowAppropriateMessageOnForm();
    }

    void ShowVncNotification()
    {
        // With the window showing, the panel is refreshed in place; with it hidden, a balloon is
        // raised instead, once per hidden period and only if the VNC error still applies.
        if (ShowInTaskbar) {
            ShowAppropriateMessageOnForm();
        } else {
            if (!mBalloonTipShown) {
                if (NeedToDisplayVncError) {
                    notifyIcon.BalloonTipText = Properties.Resources.StringBalloonTipOnVncProblem;
                    notifyIcon.BalloonTipIcon = ToolTipIcon.Error;
                    // The balloon timeout is given in milliseconds: 60 × 1000 = 60000, one minute.
                    notifyIcon.ShowBalloonTip(60 * 1000); // close after 1 minute, app default

                    mBalloonTipShown = true;
                }
            }
        }
    }

    /// <summary>
    /// Re-posts itself to the UI thread when raised from the scanner's thread, as
    /// server_StateUpdated does.
    /// </summary>
    void VncScanner_VncIsMissing()
    {
        if (this.InvokeRequired) {
            this.BeginInvoke(new VncIsMissingEventHandler(VncScanner_VncIsMissing));
        } else
            ShowVncNotification();
    }

    void VncScanner_VncIsFixed()
    {
        if (this.InvokeRequired) {
            this.BeginInvoke(new VncIsFixedEventHandler(VncScanner_VncIsFixed));
        } else
            ShowAppropriateMessageOnForm();
    }

    private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
    {
        RestoreFromTaskbar();
    }


   }
}
