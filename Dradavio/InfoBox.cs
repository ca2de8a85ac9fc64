/*
 * Shows a fixed-size window with the machine name, its IPv4 addresses, the current user account
 * and the executing assembly's version. InitializeComponent builds the layout, and on Load the
 * form hooks a shared GotFocus handler to each read-only box. It then starts a background thread
 * that gathers the values and posts each one to the UI thread with BeginInvoke. The IP box is
 * multiline and is resized to fit its text, which grows the window so the bottom-anchored fields
 * and the OK button shift down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavio;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Net.Sockets;

namespace Dradavio
{
	public class InfoBox : Form
	{
		private Label labelComputerNameDesc;
		private Label labelIPAddressDesc;
		private Label labelUserAccountDesc;
		private Label labelVersionDesc;
		private TextBox textComputerName;
		private TextBox textIPAddress;
		private TextBox textUserAccount;
		private TextBox textVersion;
		private Button buttonOkay;
		private System.ComponentModel.IContainer components = null;

		public InfoBox() { InitializeComponent(); }

		private void InfoBox_Load(object sender, EventArgs e)
		{
			textComputerName.GotFocus += JumpCommon.Win32API.GotFocusHideCaretHandler;
			textUserAccount.GotFocus += JumpCommon.Win32API.GotFocusHideCaretHandler;
			textVersion.GotFocus += JumpCommon.Win32API.GotFocusHideCaretHandler;
			textIPAddress.GotFocus += JumpCommon.Win32API.GotFocusHideCaretHandler;
			
			// Lookups run off the UI thread, so every control update goes through BeginInvoke.
			new Thread(() =>
			{
				try
				{
					BeginInvoke(
						(MethodInvoker)(() =>
						{
							textComputerName.Text = Environment.MachineName;
						}
						)
					);

					// get IP info
					string ipStr = "Unknown";
					try
					{
						IPAddress[] IPList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
						// "Unknown" stays only when the lookup throws a SocketException. With no IPv4
						// address the field is left empty.
						ipStr = "";
						// sort and display IP addresses (display 192.168's and 10's first since they are more likely to be local ip address than 169's)
						Array.Sort(IPList, delegate(IPAddress ip1, IPAddress ip2) {
							if (ip1.ToString() == ip2.ToString()) return 0;
							byte[] ip1Addr = ip1.GetAddressBytes();
							byte[] ip2Addr = ip2.GetAddressBytes();
							// Both IPv4 (4 bytes) and IPv6 (16 bytes) pass this length test, so
							// IPv6 addresses are also ranked by their first byte.
							if (ip1Addr.Length > 1 && ip2Addr.Length > 1)
							{
								if (ip1Addr[0] == 192) return -1;
								if (ip1Addr[0] == 10) return -1;
								if (ip2Addr[0] == 192) return 1;
								if (ip2Addr[0] == 10) return 1;
							}
							return 0;
						});
						foreach (IPAddress ip in IPList)
						{
							// Only IPv4 addresses are shown, one per line in the multiline box.
							if (ip.AddressFamily == AddressFamily.InterNetwork)
							{
								if (ipStr.Length > 0) ipStr += "\r\n";
								ipStr += ip.ToString();
							}
						}
					}
					catch (SocketException) { }
					BeginInvoke(
						(MethodInvoker)(() =>
						{
							textIPAddress.Text = ipStr;
							Size s = TextRenderer.MeasureText(ipStr, textIPAddress.Font);
							// The window grows by the gap between the measured text height and the
							// box's current height, so this must run before the next line resizes the
							// box. For example, a 20-pixel box holding text measured at 45 pixels
							// grows the window by 25. The bottom-anchored fields and button then move
							// down with it.
							Size = new Size(Size.Width, Size.Height + (s.Height - textIPAddress.Size.Height));
							textIPAddress.Size = new Size(textIPAddress.Size.Width, s.Height);
						}
						)
					);

					// get user info
					String account = JumpCommon.UserAccounts.CurrentUserFullAccountName();
					BeginInvoke(
						(MethodInvoker)(() =>
						{
							textUserAccount.Text = account;
						}
						)
					);

					// get version info
					BeginInvoke(
						(MethodInvoker)(() =>
						{
							// Reads the version of the executing assembly, so it reports the
							// assembly that contains this form.
							textVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
						}
						)
					);
				}
				catch (InvalidOperationException)
				{
					// The box was closed before the lookups finished, so there is nothing to fill in
				}
			}).Start();
		}
		
		/// <summary>
		/// Closing here can leave the background thread running; its later BeginInvoke calls then
		/// throw and are caught in the load handler.
		/// </summary>
		private void buttonOkay_Click(object sender, EventArgs e) { Close(); }

		/// <summary>
		/// Releases the components container only on an explicit dispose, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while the controls are configured and resumed once at the end, so
		/// the form lays out once rather than after each change.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoBox));
			this.labelComputerNameDesc = new Label();
			this.labelIPAddressDesc = new Label();
			this.labelUserAccountDesc = new Label();
			this.labelVersionDesc = new Label();
			this.textComputerName = new TextBox();
			this.textIPAddress = new TextBox();
			this.textUserAccount = new TextBox();
			this.textVersion = new TextBox();
			this.buttonOkay = new Button();
			this.SuspendLayout();
			// 
			// labelComputerNameDesc
			// 
			this.labelComputerNameDesc.AutoSize = true;
			this.labelComputerNameDesc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.labelComputerNameDesc.Location = new Point(31, 36);
			this.labelComputerNameDesc.Name = "labelComputerNameDesc";
			this.labelComputerNameDesc.Size = new Size(109, 16);
			this.labelComputerNameDesc.TabIndex = 0;
			this.labelComputerNameDesc.Text = "Computer Name:";
			// 
			// labelIPAddressDesc
			// 
			this.labelIPAddressDesc.AutoSize = true;
			this.labelIPAddressDesc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.labelIPAddressDesc.Location = new Point(63, 67);
			this.labelIPAddressDesc.Name = "labelIPAddressDesc";
			this.labelIPAddressDesc.Size = new Size(77, 16);
			this.labelIPAddressDesc.TabIndex = 1;
			this.labelIPAddressDesc.Text = "IP Address:";
			// 
			// labelUserAccountDesc
			// 
			this.labelUserAccountDesc.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.labelUserAccountDesc.AutoSize = true;
			this.labelUserAccountDesc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.labelUserAccountDesc.Location = new Point(60, 98);
			this.labelUserAccountDesc.Name = "labelUserAccountDesc";
			this.labelUserAccountDesc.Size = new Size(80, 16);
			this.labelUserAccountDesc.TabIndex = 2;
			this.labelUserAccountDesc.Text = "User Name:";
			// 
			// labelVersionDesc
			// 
			this.labelVersionDesc.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.labelVersionDesc.AutoSize = true;
			this.labelVersionDesc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.labelVersionDesc.Location = new Point(40, 128);
			this.labelVersionDesc.Name = "labelVersionDesc";
			this.labelVersionDesc.Size = new Size(100, 16);
			this.labelVersionDesc.TabIndex = 3;
			this.labelVersionDesc.Text = "Server Version:";
			// 
			// textComputerName
			// 
			this.textComputerName.BackColor = SystemColors.Window;
			this.textComputerName.BorderStyle = BorderStyle.None;
			this.textComputerName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.textComputerName.Location = new Point(146, 37);
			this.textComputerName.Name = "textComputerName";
			this.textComputerName.ReadOnly = true;
			this.textComputerName.Size = new Size(171, 15);
			this.textComputerName.TabIndex = 4;
			// 
			// textIPAddress
			// 
			this.textIPAddress.BackColor = SystemColors.Window;
			this.textIPAddress.BorderStyle = BorderStyle.None;
			this.textIPAddress.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.textIPAddress.Location = new Point(146, 68);
			this.textIPAddress.Multiline = true;
			this.textIPAddress.Name = "textIPAddress";
			this.textIPAddress.ReadOnly = true;
			this.textIPAddress.Size = new Size(171, 20);
			this.textIPAddress.TabIndex = 5;
			// 
			// textUserAccount
			// 
			this.textUserAccount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.textUserAccount.BackColor = SystemColors.Window;
			this.textUserAccount.BorderStyle = BorderStyle.None;
			this.textUserAccount.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.textUserAccount.Location = new Point(146, 99);
			this.textUserAccount.Name = "textUserAccount";
			this.textUserAccount.ReadOnly = true;
			this.textUserAccount.Size = new Size(171, 15);
			this.textUserAccount.TabIndex = 6;
			// 
			// textVersion
			// 
			this.textVersion.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.textVersion.BackColor = SystemColors.Window;
			this.textVersion.BorderStyle = BorderStyle.None;
			this.textVersion.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.textVersion.Location = new Point(146, 129);
			this.textVersion.Name = "textVersion";
			this.textVersion.ReadOnly = true;
			this.textVersion.Size = new Size(171, 15);
			this.textVersion.TabIndex = 7;
			// 
			// buttonOkay
			// 
			this.buttonOkay.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			this.buttonOkay.Location = new Point(128, 175);
			this.buttonOkay.Name = "buttonOkay";
			this.buttonOkay.Size = new Size(76, 23);
			this.buttonOkay.TabIndex = 8;
			this.buttonOkay.Text = "OK";
			this.buttonOkay.UseVisualStyleBackColor = true;
			this.buttonOkay.Click += new EventHandler(this.buttonOkay_Click);
			// 
			// InfoBox
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.ClientSize = new Size(331, 222);
			this.Controls.Add(this.buttonOkay);
			this.Controls.Add(this.textVersion);
			this.Controls.Add(this.textUserAccount);
			this.Controls.Add(this.textIPAddress);
			this.Controls.Add(this.textComputerName);
			this.Controls.Add(this.labelVersionDesc);
			this.Controls.Add(this.labelUserAccountDesc);
			this.Controls.Add(this.labelIPAddressDesc);
			this.Controls.Add(this.labelComputerNameDesc);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfoBox";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.Text = "Computer Information";
			this.Load += new EventHandler(this.InfoBox_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
