/*
 * Runs a Windows Forms window that shows a Counter Strike server's player count, player list,
 * server name and map, and edits the settings held in the static Config class. The Start button
 * builds a CSProtocol with this form and starts it. That object reports back through the public
 * virtual setters setPlayers, setInfo, setStatus, setException and setStatusbarError. Settings
 * flow from the controls into Config through newConfig, and back from Config into the controls in
 * initGUI and setPlayers. A tray icon and its menu hide and restore the window, and the icon
 * changes when the player count reaches the notify threshold.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Web.Mail;
using System.Threading;
using Log;
using System.Globalization;

namespace CS_Info
{
	/// <summary>
	/// Summary description for CSInfo.
	/// </summary>
	public class CSInfo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null until the first Start. Stop sets it back to null, and Start replaces it with a new
		/// CSProtocol when the old one is still alive.
		/// </summary>
		private CSProtocol listener;
		private ConfigReader configReader;
		/// <summary>
		/// Loaded from .ico files next to the executable. setPlayers switches between them by
		/// comparing the player count with the notify threshold.
		/// </summary>
		private Icon iconNormal, iconConnected;
		/// <summary>
		/// Set by Start and Stop; setStatusbar reads it to add the checking or not checking tag.
		/// </summary>
		private bool isChecking;
		private AxSHDocVw.AxWebBrowser webBrowser;

		private System.Windows.Forms.TextBox textNoOfPlayers;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textDelay;
		private System.Windows.Forms.TextBox textPort;
		private System.Windows.Forms.TextBox textServer;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.RichTextBox textStatus;
		private System.Windows.Forms.Label labelNoOfPlayers;
		private System.Windows.Forms.Label labelPlayers;
		private System.Windows.Forms.Label labelMailTo;
		private System.Windows.Forms.Label labelPlayerThreshold;
		private System.Windows.Forms.GroupBox groupBoxServer;
		private System.Windows.Forms.Label labelDelay;
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.GroupBox groupBoxNotification;
		private System.Windows.Forms.TabPage tabInfo;
		private System.Windows.Forms.TabPage tabConfig;
		private System.Windows.Forms.TabPage tabStatus;
		private System.Windows.Forms.TabPage tabAbout;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.TextBox textNetSendTo;
		private System.Windows.Forms.Label labelNetSendTo;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemShow;
		private System.Windows.Forms.MenuItem menuItemToTray;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.TextBox textNotifyThreshold;
		private System.Windows.Forms.CheckBox checkBoxMailOn;
		private System.Windows.Forms.CheckBox checkBoxNetSendOn;
		private System.Windows.Forms.CheckBox checkBoxPopupOn;
		private System.Windows.Forms.TextBox textMailTo;
		private System.Windows.Forms.NotifyIcon notifyIconTray;
		private System.Windows.Forms.ContextMenu contextMenuTray;
		private System.Windows.Forms.ListView listViewPlayers;
		private System.Windows.Forms.CheckBox checkBoxNotify;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.StatusBarPanel statusBarPanelServer;
		private System.Windows.Forms.StatusBarPanel statusBarPanelUpdated;
		private System.Windows.Forms.LinkLabel linkLabelMail;
		private System.Windows.Forms.LinkLabel linkLabelHomepage;
		private System.Windows.Forms.Label labelBuild;
		private System.Windows.Forms.Label labelCSInfo;
		private System.Windows.Forms.Label labelBelvitraWelvanix;
		private System.Windows.Forms.PictureBox pictureBoxBelvitra;
		private System.Windows.Forms.TabPage tabHelp;
		private System.Windows.Forms.Button buttonLoadHelp;
		private System.Windows.Forms.Label labelHelpPage;
		private System.Windows.Forms.TextBox textHelpPage;
		private System.Windows.Forms.Button buttonStartCS;
		private System.Windows.Forms.TextBox textHostname;
		private System.Windows.Forms.Label labelHostname;
		private System.Windows.Forms.TextBox textMap;
		private System.Windows.Forms.Label labelMap;

		public CSInfo()
		{
			// The icons are loaded before initGUI runs, because initGUI puts iconNormal on the
			// tray.
			iconNormal		= new Icon( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "TrayNormal.ico" ) );
			iconConnected	= new Icon( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "TrayConnected.ico" ) );

			isChecking		= false;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The ConfigReader is built before initGUI, which fills every control from Config.
			configReader						= new ConfigReader( this );
			initGUI();

			//Initialazation before user can interact with app
			//Stops flickering when we hide window for the first time
			Show();
			if ( Config.getAutostart() )
			{
				// Auto-start goes through the same handler as the button, with null sender and
				// args. So the current text box values are written to Config before the listener
				// starts.
				buttonStart_Click( null, null );
			}
			if ( Config.getStartMinimized() )
			{
				WindowState = FormWindowState.Minimized;
				Hide();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
				notifyIconTray.Dispose(); // Mono's NotifyIcon doesn't join components
			}
			base.Dispose( disposing );
			GC.SuppressFinalize( this ); // else Mono runs its finalizer at exit, whose Exit never returns
			// Environment.Exit ends the process with code 0, and all other threads with it, once
			// the form has been disposed.
			Environment.Exit( 0 );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(CSInfo));
			this.textStatus = new System.Windows.Forms.RichTextBox();
			this.textNoOfPlayers = new System.Windows.Forms.TextBox();
			this.labelNoOfPlayers = new System.Windows.Forms.Label();
			this.notifyIconTray = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuTray = new System.Windows.Forms.ContextMenu();
			this.menuItemShow = new System.Windows.Forms.MenuItem();
			this.menuItemToTray = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelServer = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelUpdated = new System.Windows.Forms.StatusBarPanel();
			this.labelPlayers = new System.Windows.Forms.Label();
			this.labelMailTo = new System.Windows.Forms.Label();
			this.textMailTo = new System.Windows.Forms.TextBox();
			this.labelPlayerThreshold = new System.Windows.Forms.Label();
			this.textNotifyThreshold = new System.Windows.Forms.TextBox();
			this.groupBoxServer = new System.Windows.Forms.GroupBox();
			this.textServer = new System.Windows.Forms.TextBox();
			this.labelDelay = new System.Windows.Forms.Label();
			this.textDelay = new System.Windows.Forms.TextBox();
			this.labelPort = new System.Windows.Forms.Label();
			this.textPort = new System.Windows.Forms.TextBox();
			this.labelServer = new System.Windows.Forms.Label();
			this.groupBoxNotification = new System.Windows.Forms.GroupBox();
			this.checkBoxPopupOn = new System.Windows.Forms.CheckBox();
			this.checkBoxNetSendOn = new System.Windows.Forms.CheckBox();
			this.checkBoxMailOn = new System.Windows.Forms.CheckBox();
			this.textNetSendTo = new System.Windows.Forms.TextBox();
			this.labelNetSendTo = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabInfo = new System.Windows.Forms.TabPage();
			this.textMap = new System.Windows.Forms.TextBox();
			this.labelMap = new System.Windows.Forms.Label();
			this.textHostname = new System.Windows.Forms.TextBox();
			this.labelHostname = new System.Windows.Forms.Label();
			this.buttonStartCS = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.listViewPlayers = new System.Windows.Forms.ListView();
			this.buttonStart = new System.Windows.Forms.Button();
			this.tabConfig = new System.Windows.Forms.TabPage();
			this.tabStatus = new System.Windows.Forms.TabPage();
			this.tabHelp = new System.Windows.Forms.TabPage();
			this.textHelpPage = new System.Windows.Forms.TextBox();
			this.labelHelpPage = new System.Windows.Forms.Label();
			this.buttonLoadHelp = new System.Windows.Forms.Button();
			this.webBrowser = new AxSHDocVw.AxWebBrowser();
			this.tabAbout = new System.Windows.Forms.TabPage();
			this.linkLabelMail = new System.Windows.Forms.LinkLabel();
			this.linkLabelHomepage = new System.Windows.Forms.LinkLabel();
			this.labelBuild = new System.Windows.Forms.Label();
			this.labelCSInfo = new System.Windows.Forms.Label();
			this.labelBelvitraWelvanix = new System.Windows.Forms.Label();
			this.pictureBoxBelvitra = new System.Windows.Forms.PictureBox();
			this.checkBoxNotify = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUpdated)).BeginInit();
			this.groupBoxServer.SuspendLayout();
			this.groupBoxNotification.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabInfo.SuspendLayout();
			this.tabConfig.SuspendLayout();
			this.tabStatus.SuspendLayout();
			this.tabHelp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).BeginInit();
			this.tabAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// textStatus
			// 
			this.textStatus.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textStatus.Location = new System.Drawing.Point(16, 16);
			this.textStatus.Name = "textStatus";
			this.textStatus.ReadOnly = true;
			this.textStatus.Size = new System.Drawing.Size(496, 382);
			this.textStatus.TabIndex = 0;
			this.textStatus.Text = "";
			// 
			// textNoOfPlayers
			// 
			this.textNoOfPlayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textNoOfPlayers.Location = new System.Drawing.Point(96, 56);
			this.textNoOfPlayers.Name = "textNoOfPlayers";
			this.textNoOfPlayers.ReadOnly = true;
			this.textNoOfPlayers.TabIndex = 7;
			this.textNoOfPlayers.Text = "";
			this.textNoOfPlayers.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelNoOfPlayers
			// 
			this.labelNoOfPlayers.Location = new System.Drawing.Point(16, 64);
			this.labelNoOfPlayers.Name = "labelNoOfPlayers";
			this.labelNoOfPlayers.Size = new System.Drawing.Size(72, 16);
			this.labelNoOfPlayers.TabIndex = 8;
			this.labelNoOfPlayers.Text = "No of players";
			this.labelNoOfPlayers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// notifyIconTray
			// 
			this.notifyIconTray.ContextMenu = this.contextMenuTray;
			this.notifyIconTray.Text = "CS Info";
			this.notifyIconTray.Visible = true;
			this.notifyIconTray.DoubleClick += new System.EventHandler(this.notifyIconTray_DoubleClick);
			// 
			// contextMenuTray
			// 
			this.contextMenuTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemShow,
																							 this.menuItemToTray,
																							 this.menuItemExit});
			// 
			// menuItemShow
			// 
			this.menuItemShow.Index = 0;
			this.menuItemShow.Text = "Show";
			this.menuItemShow.Click += new System.EventHandler(this.menuItemShow_Click);
			// 
			// menuItemToTray
			// 
			this.menuItemToTray.Index = 1;
			this.menuItemToTray.Text = "To tray...";
			this.menuItemToTray.Click += new System.EventHandler(this.menuItemToTray_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 2;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 438);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(536, 24);
			this.statusBar.TabIndex = 9;
			// 
			// labelPlayers
			// 
			this.labelPlayers.Location = new System.Drawing.Point(16, 160);
			this.labelPlayers.Name = "labelPlayers";
			this.labelPlayers.Size = new System.Drawing.Size(72, 23);
			this.labelPlayers.TabIndex = 12;
			this.labelPlayers.Text = "Players";
			// 
			// labelMailTo
			// 
			this.labelMailTo.Location = new System.Drawing.Point(16, 32);
			this.labelMailTo.Name = "labelMailTo";
			this.labelMailTo.TabIndex = 18;
			this.labelMailTo.Text = "E-mail to";
			// 
			// textMailTo
			// 
			this.textMailTo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textMailTo.Location = new System.Drawing.Point(120, 32);
			this.textMailTo.Name = "textMailTo";
			this.textMailTo.ReadOnly = true;
			this.textMailTo.Size = new System.Drawing.Size(360, 20);
			this.textMailTo.TabIndex = 17;
			this.textMailTo.Text = "";
			// 
			// labelPlayerThreshold
			// 
			this.labelPlayerThreshold.Location = new System.Drawing.Point(16, 88);
			this.labelPlayerThreshold.Name = "labelPlayerThreshold";
			this.labelPlayerThreshold.TabIndex = 20;
			this.labelPlayerThreshold.Text = "Player threshold";
			// 
			// textNotifyThreshold
			// 
			this.textNotifyThreshold.Location = new System.Drawing.Point(120, 88);
			this.textNotifyThreshold.Name = "textNotifyThreshold";
			this.textNotifyThreshold.Size = new System.Drawing.Size(136, 20);
			this.textNotifyThreshold.TabIndex = 19;
			this.textNotifyThreshold.Text = "";
			// 
			// groupBoxServer
			// 
			this.groupBoxServer.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBoxServer.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.textServer,
																						 this.labelDelay,
																						 this.textDelay,
																						 this.labelPort,
																						 this.textPort,
																						 this.labelServer});
			this.groupBoxServer.Location = new System.Drawing.Point(16, 16);
			this.groupBoxServer.Name = "groupBoxServer";
			this.groupBoxServer.Size = new System.Drawing.Size(496, 120);
			this.groupBoxServer.TabIndex = 22;
			this.groupBoxServer.TabStop = false;
			this.groupBoxServer.Text = "Server";
			// 
			// textServer
			// 
			this.textServer.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textServer.Location = new System.Drawing.Point(120, 32);
			this.textServer.Name = "textServer";
			this.textServer.Size = new System.Drawing.Size(360, 20);
			this.textServer.TabIndex = 23;
			this.textServer.Text = "";
			// 
			// labelDelay
			// 
			this.labelDelay.Location = new System.Drawing.Point(16, 80);
			this.labelDelay.Name = "labelDelay";
			this.labelDelay.TabIndex = 28;
			this.labelDelay.Text = "Delay [s]";
			// 
			// textDelay
			// 
			this.textDelay.Location = new System.Drawing.Point(120, 80);
			this.textDelay.Name = "textDelay";
			this.textDelay.Size = new System.Drawing.Size(136, 20);
			this.textDelay.TabIndex = 27;
			this.textDelay.Text = "";
			// 
			// labelPort
			// 
			this.labelPort.Location = new System.Drawing.Point(16, 56);
			this.labelPort.Name = "labelPort";
			this.labelPort.TabIndex = 26;
			this.labelPort.Text = "Port";
			// 
			// textPort
			// 
			this.textPort.Location = new System.Drawing.Point(120, 56);
			this.textPort.Name = "textPort";
			this.textPort.Size = new System.Drawing.Size(136, 20);
			this.textPort.TabIndex = 25;
			this.textPort.Text = "";
			// 
			// labelServer
			// 
			this.labelServer.Location = new System.Drawing.Point(16, 32);
			this.labelServer.Name = "labelServer";
			this.labelServer.TabIndex = 24;
			this.labelServer.Text = "Server";
			// 
			// groupBoxNotification
			// 
			this.groupBoxNotification.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBoxNotification.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.checkBoxPopupOn,
																							 this.checkBoxNetSendOn,
																							 this.checkBoxMailOn,
																							 this.textNetSendTo,
																							 this.labelNetSendTo,
																							 this.textMailTo,
																							 this.labelMailTo,
																							 this.labelPlayerThreshold,
																							 this.textNotifyThreshold});
			this.groupBoxNotification.Location = new System.Drawing.Point(16, 144);
			this.groupBoxNotification.Name = "groupBoxNotification";
			this.groupBoxNotification.Size = new System.Drawing.Size(496, 216);
			this.groupBoxNotification.TabIndex = 23;
			this.groupBoxNotification.TabStop = false;
			this.groupBoxNotification.Text = "Notification";
			// 
			// checkBoxPopupOn
			// 
			this.checkBoxPopupOn.Location = new System.Drawing.Point(120, 184);
			this.checkBoxPopupOn.Name = "checkBoxPopupOn";
			this.checkBoxPopupOn.Size = new System.Drawing.Size(136, 24);
			this.checkBoxPopupOn.TabIndex = 33;
			this.checkBoxPopupOn.Text = "Notify on popup";
			// 
			// checkBoxNetSendOn
			// 
			this.checkBoxNetSendOn.Location = new System.Drawing.Point(120, 152);
			this.checkBoxNetSendOn.Name = "checkBoxNetSendOn";
			this.checkBoxNetSendOn.Size = new System.Drawing.Size(136, 24);
			this.checkBoxNetSendOn.TabIndex = 32;
			this.checkBoxNetSendOn.Text = "Notify on net send";
			// 
			// checkBoxMailOn
			// 
			this.checkBoxMailOn.Location = new System.Drawing.Point(120, 120);
			this.checkBoxMailOn.Name = "checkBoxMailOn";
			this.checkBoxMailOn.Size = new System.Drawing.Size(136, 24);
			this.checkBoxMailOn.TabIndex = 31;
			this.checkBoxMailOn.Text = "Notify on mail";
			// 
			// textNetSendTo
			// 
			this.textNetSendTo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textNetSendTo.Location = new System.Drawing.Point(120, 56);
			this.textNetSendTo.Name = "textNetSendTo";
			this.textNetSendTo.ReadOnly = true;
			this.textNetSendTo.Size = new System.Drawing.Size(360, 20);
			this.textNetSendTo.TabIndex = 22;
			this.textNetSendTo.Text = "";
			// 
			// labelNetSendTo
			// 
			this.labelNetSendTo.Location = new System.Drawing.Point(16, 56);
			this.labelNetSendTo.Name = "labelNetSendTo";
			this.labelNetSendTo.TabIndex = 23;
			this.labelNetSendTo.Text = "Net send to";
			// 
			// tabControl
			// 
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tabInfo,
																					 this.tabConfig,
																					 this.tabStatus,
																					 this.tabHelp,
																					 this.tabAbout});
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(536, 438);
			this.tabControl.TabIndex = 26;
			// 
			// tabInfo
			// 
			this.tabInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.textMap,
																				  this.labelMap,
																				  this.textHostname,
																				  this.labelHostname,
																				  this.buttonStartCS,
																				  this.buttonStop,
																				  this.listViewPlayers,
																				  this.buttonStart,
																				  this.labelPlayers,
																				  this.textNoOfPlayers,
																				  this.labelNoOfPlayers});
			this.tabInfo.Location = new System.Drawing.Point(4, 22);
			this.tabInfo.Name = "tabInfo";
			this.tabInfo.Size = new System.Drawing.Size(528, 412);
			this.tabInfo.TabIndex = 0;
			this.tabInfo.Text = "Info";
			// 
			// textMap
			// 
			this.textMap.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textMap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textMap.Location = new System.Drawing.Point(96, 128);
			this.textMap.Name = "textMap";
			this.textMap.ReadOnly = true;
			this.textMap.Size = new System.Drawing.Size(416, 20);
			this.textMap.TabIndex = 36;
			this.textMap.Text = "";
			// 
			// labelMap
			// 
			this.labelMap.Location = new System.Drawing.Point(16, 128);
			this.labelMap.Name = "labelMap";
			this.labelMap.Size = new System.Drawing.Size(72, 23);
			this.labelMap.TabIndex = 37;
			this.labelMap.Text = "Map";
			// 
			// textHostname
			// 
			this.textHostname.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textHostname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textHostname.Location = new System.Drawing.Point(96, 96);
			this.textHostname.Name = "textHostname";
			this.textHostname.ReadOnly = true;
			this.textHostname.Size = new System.Drawing.Size(416, 20);
			this.textHostname.TabIndex = 34;
			this.textHostname.Text = "";
			// 
			// labelHostname
			// 
			this.labelHostname.Location = new System.Drawing.Point(16, 96);
			this.labelHostname.Name = "labelHostname";
			this.labelHostname.Size = new System.Drawing.Size(72, 23);
			this.labelHostname.TabIndex = 35;
			this.labelHostname.Text = "Server name";
			// 
			// buttonStartCS
			// 
			this.buttonStartCS.BackColor = System.Drawing.Color.Silver;
			this.buttonStartCS.Location = new System.Drawing.Point(432, 48);
			this.buttonStartCS.Name = "buttonStartCS";
			this.buttonStartCS.Size = new System.Drawing.Size(80, 32);
			this.buttonStartCS.TabIndex = 33;
			this.buttonStartCS.Text = "Join server";
			this.buttonStartCS.Click += new System.EventHandler(this.buttonStartCS_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.BackColor = System.Drawing.Color.Silver;
			this.buttonStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonStop.ForeColor = System.Drawing.Color.Black;
			this.buttonStop.Location = new System.Drawing.Point(272, 8);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(240, 32);
			this.buttonStop.TabIndex = 32;
			this.buttonStop.Text = "Stop checking";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// listViewPlayers
			// 
			this.listViewPlayers.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.listViewPlayers.Location = new System.Drawing.Point(96, 160);
			this.listViewPlayers.Name = "listViewPlayers";
			this.listViewPlayers.Size = new System.Drawing.Size(416, 224);
			this.listViewPlayers.TabIndex = 31;
			// 
			// buttonStart
			// 
			this.buttonStart.BackColor = System.Drawing.Color.Silver;
			this.buttonStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonStart.ForeColor = System.Drawing.Color.Black;
			this.buttonStart.Location = new System.Drawing.Point(16, 8);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(240, 32);
			this.buttonStart.TabIndex = 30;
			this.buttonStart.Text = "Start checking";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// tabConfig
			// 
			this.tabConfig.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.groupBoxServer,
																					this.groupBoxNotification});
			this.tabConfig.Location = new System.Drawing.Point(4, 22);
			this.tabConfig.Name = "tabConfig";
			this.tabConfig.Size = new System.Drawing.Size(528, 412);
			this.tabConfig.TabIndex = 1;
			this.tabConfig.Text = "Config";
			// 
			// tabStatus
			// 
			this.tabStatus.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.textStatus});
			this.tabStatus.Location = new System.Drawing.Point(4, 22);
			this.tabStatus.Name = "tabStatus";
			this.tabStatus.Size = new System.Drawing.Size(528, 412);
			this.tabStatus.TabIndex = 2;
			this.tabStatus.Text = "Status";
			// 
			// tabHelp
			// 
			this.tabHelp.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.textHelpPage,
																				  this.labelHelpPage,
																				  this.buttonLoadHelp,
																				  this.webBrowser});
			this.tabHelp.Location = new System.Drawing.Point(4, 22);
			this.tabHelp.Name = "tabHelp";
			this.tabHelp.Size = new System.Drawing.Size(528, 412);
			this.tabHelp.TabIndex = 4;
			this.tabHelp.Text = "Help";
			// 
			// textHelpPage
			// 
			this.textHelpPage.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textHelpPage.Location = new System.Drawing.Point(128, 56);
			this.textHelpPage.Name = "textHelpPage";
			this.textHelpPage.Size = new System.Drawing.Size(384, 20);
			this.textHelpPage.TabIndex = 3;
			this.textHelpPage.Text = "";
			// 
			// labelHelpPage
			// 
			this.labelHelpPage.Location = new System.Drawing.Point(16, 56);
			this.labelHelpPage.Name = "labelHelpPage";
			this.labelHelpPage.TabIndex = 2;
			this.labelHelpPage.Text = "Help page address";
			// 
			// buttonLoadHelp
			// 
			this.buttonLoadHelp.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.buttonLoadHelp.BackColor = System.Drawing.Color.Silver;
			this.buttonLoadHelp.Location = new System.Drawing.Point(16, 16);
			this.buttonLoadHelp.Name = "buttonLoadHelp";
			this.buttonLoadHelp.Size = new System.Drawing.Size(496, 23);
			this.buttonLoadHelp.TabIndex = 1;
			this.buttonLoadHelp.Text = "Load help page";
			this.buttonLoadHelp.Click += new System.EventHandler(this.buttonLoadHelp_Click);
			// 
			// webBrowser
			// 
			this.webBrowser.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.webBrowser.ContainingControl = this;
			this.webBrowser.Enabled = true;
			this.webBrowser.Location = new System.Drawing.Point(16, 88);
			this.webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("webBrowser.OcxState")));
			this.webBrowser.Size = new System.Drawing.Size(488, 296);
			this.webBrowser.TabIndex = 0;
			// 
			// tabAbout
			// 
			this.tabAbout.BackColor = System.Drawing.SystemColors.Window;
			this.tabAbout.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.linkLabelMail,
																				   this.linkLabelHomepage,
																				   this.labelBuild,
																				   this.labelCSInfo,
																				   this.labelBelvitraWelvanix,
																				   this.pictureBoxBelvitra});
			this.tabAbout.Location = new System.Drawing.Point(4, 22);
			this.tabAbout.Name = "tabAbout";
			this.tabAbout.Size = new System.Drawing.Size(528, 412);
			this.tabAbout.TabIndex = 3;
			this.tabAbout.Text = "About";
			// 
			// linkLabelMail
			// 
			this.linkLabelMail.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.linkLabelMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelMail.Location = new System.Drawing.Point(8, 328);
			this.linkLabelMail.Name = "linkLabelMail";
			this.linkLabelMail.Size = new System.Drawing.Size(512, 23);
			this.linkLabelMail.TabIndex = 5;
			this.linkLabelMail.TabStop = true;
			this.linkLabelMail.Text = "author@author.example";
			this.linkLabelMail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabelMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMail_LinkClicked);
			// 
			// linkLabelHomepage
			// 
			this.linkLabelHomepage.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.linkLabelHomepage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.linkLabelHomepage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelHomepage.Location = new System.Drawing.Point(8, 304);
			this.linkLabelHomepage.Name = "linkLabelHomepage";
			this.linkLabelHomepage.Size = new System.Drawing.Size(512, 23);
			this.linkLabelHomepage.TabIndex = 4;
			this.linkLabelHomepage.TabStop = true;
			this.linkLabelHomepage.Text = "www.author.example";
			this.linkLabelHomepage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabelHomepage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHomepage_LinkClicked);
			// 
			// labelBuild
			// 
			this.labelBuild.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.labelBuild.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBuild.Location = new System.Drawing.Point(200, 80);
			this.labelBuild.Name = "labelBuild";
			this.labelBuild.Size = new System.Drawing.Size(296, 23);
			this.labelBuild.TabIndex = 3;
			this.labelBuild.Text = "Build 1.3.0 - February 9th 2007";
			// 
			// labelCSInfo
			// 
			this.labelCSInfo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.labelCSInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCSInfo.Location = new System.Drawing.Point(200, 48);
			this.labelCSInfo.Name = "labelCSInfo";
			this.labelCSInfo.Size = new System.Drawing.Size(296, 23);
			this.labelCSInfo.TabIndex = 2;
			this.labelCSInfo.Text = "Counter Strike Server Info";
			// 
			// labelBelvitraWelvanix
			// 
			this.labelBelvitraWelvanix.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.labelBelvitraWelvanix.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBelvitraWelvanix.Location = new System.Drawing.Point(8, 240);
			this.labelBelvitraWelvanix.Name = "labelBelvitraWelvanix";
			this.labelBelvitraWelvanix.Size = new System.Drawing.Size(512, 56);
			this.labelBelvitraWelvanix.TabIndex = 1;
			this.labelBelvitraWelvanix.Text = "Alex Example";
			this.labelBelvitraWelvanix.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBoxBelvitra
			// 
			this.pictureBoxBelvitra.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBelvitra.Image")));
			this.pictureBoxBelvitra.Location = new System.Drawing.Point(32, 24);
			this.pictureBoxBelvitra.Name = "pictureBoxBelvitra";
			this.pictureBoxBelvitra.Size = new System.Drawing.Size(136, 200);
			this.pictureBoxBelvitra.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxBelvitra.TabIndex = 0;
			this.pictureBoxBelvitra.TabStop = false;
			// 
			// checkBoxNotify
			// 
			this.checkBoxNotify.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.checkBoxNotify.Location = new System.Drawing.Point(0, 414);
			this.checkBoxNotify.Name = "checkBoxNotify";
			this.checkBoxNotify.Size = new System.Drawing.Size(536, 24);
			this.checkBoxNotify.TabIndex = 27;
			this.checkBoxNotify.Text = "Notify";
			this.checkBoxNotify.CheckedChanged += new System.EventHandler(this.checkBoxNotify_CheckedChanged);
			// 
			// CSInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(536, 462);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.checkBoxNotify,
																		  this.tabControl,
																		  this.statusBar});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CSInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Counter Strike Server Info (C) Alex Example";
			this.Deactivate += new System.EventHandler(this.CSInfo_Deactivate);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUpdated)).EndInit();
			this.groupBoxServer.ResumeLayout(false);
			this.groupBoxNotification.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabInfo.ResumeLayout(false);
			this.tabConfig.ResumeLayout(false);
			this.tabStatus.ResumeLayout(false);
			this.tabHelp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
			this.tabAbout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies Config into the controls, sets up the list view, status bar panels and tooltips,
		/// and wires the change handlers.
		/// </summary>
		private void initGUI()
		{
			// Cfg data
			textServer.Text = ""+Config.getServer();
			textPort.Text = ""+Config.getPort();
			// Config keeps the delay in milliseconds and the box shows whole seconds, so integer
			// division truncates: 7500 ms shows as "7".
			textDelay.Text = ""+Config.getDelayMs()/1000;
			textNotifyThreshold.Text =""+Config.getNotifyThreshold();

			checkBoxMailOn.Checked = Config.getNotifyMailOn();
			checkBoxNetSendOn.Checked = Config.getNotifyNetSendOn();
			checkBoxPopupOn.Checked = Config.getNotifyPopupOn();

			// Joins the addresses with a trailing space each, so {"a","b"} becomes "a b ".
			String stMailTo = "";
			String[] mailToAddresses = Config.getMailTo();
			for(int i=0; i<mailToAddresses.Length; i++)
				stMailTo = stMailTo + mailToAddresses[i] + " ";
			textMailTo.Text = stMailTo;

			String stNetSendTo = "";
			String[] netSendToNames = Config.getNetSendTo();
			for(int i=0; i<netSendToNames.Length; i++)
				stNetSendTo = stNetSendTo + netSendToNames[i] + " ";
			textNetSendTo.Text = stNetSendTo;

			// Disable text boxes
			textMailTo.Enabled = false;
			// Both recipient boxes are read-only and disabled, so recipients can only come from
			// Config.
			textNetSendTo.Enabled = false;

			checkBoxNotify.Checked = Config.getNotifyOn();

			// Help page
			textHelpPage.Text = Config.getHelpPage();

			// ListView
			listViewPlayers.View = System.Windows.Forms.View.Details;
			listViewPlayers.GridLines = true;

			// StatusBar panels
			statusBarPanelServer.AutoSize = StatusBarPanelAutoSize.Contents;
			statusBarPanelUpdated.AutoSize = StatusBarPanelAutoSize.Contents;
			statusBar.Panels.AddRange(new StatusBarPanel[] {this.statusBarPanelServer, this.statusBarPanelUpdated});
			statusBar.ShowPanels = true;

			// Event handlers
			textNotifyThreshold.TextChanged += new System.EventHandler(textNotifyThreshold_TextChanged);
			checkBoxMailOn.CheckedChanged += new System.EventHandler(checkBoxMailOn_CheckedChanged);
			checkBoxNetSendOn.CheckedChanged += new System.EventHandler(checkBoxNetSendOn_CheckedChanged);
			checkBoxPopupOn.CheckedChanged += new System.EventHandler(checkBoxPopupOn_CheckedChanged);

			// Tray icon
			notifyIconTray.Icon = iconNormal;

			// Update ListView
			updateListView();

			// Tooltips
            setTooltips();
		}

		/// <summary>
		/// Tooltips mark which settings take effect at once. Only the threshold box and the three
		/// notify-type check boxes call newConfig when they change. Server, port and delay reach
		/// Config only when Start is pressed.
		/// </summary>
		private void setTooltips()
		{
            string NEW_TIP		= "\n- Can be updated 'on the fly'";
            string RESTART_TIP	= "\n- Cannot be updated 'on the fly'";

            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.buttonStart, "Start watching for player connections");
            toolTip.SetToolTip(this.buttonStop, "Stop watching for player connections");
            toolTip.SetToolTip(this.textNoOfPlayers, "Shows number of players on server when started");
            toolTip.SetToolTip(this.buttonStartCS, "Join the specified Counter Strike server");
            toolTip.SetToolTip(this.listViewPlayers, "Shows players on server when started");

            toolTip.SetToolTip(this.textServer, "Choose server to get info from" + RESTART_TIP);
            toolTip.SetToolTip(this.textPort, "Choose port" + RESTART_TIP);
            toolTip.SetToolTip(this.textDelay, "Choose delay between updates of server info" + RESTART_TIP);
            toolTip.SetToolTip(this.textNotifyThreshold, "Number of players to be connected before notification" + NEW_TIP);

            toolTip.SetToolTip(this.checkBoxMailOn, "Choose whether or not to get mail notitifications" + NEW_TIP);
            toolTip.SetToolTip(this.checkBoxNetSendOn, "Choose whether or not to get net send notitifications" + NEW_TIP);
            toolTip.SetToolTip(this.checkBoxPopupOn, "Choose whether or not to get popup notitifications" + NEW_TIP);
            toolTip.SetToolTip(this.checkBoxNotify, "Choose whether or not to get notitifications");

            toolTip.SetToolTip(this.textStatus, "Status messages");
		}

		/// <summary>
		/// Adds the four columns once, at startup. setPlayers fills rows in this order: number,
		/// name, frags, online time.
		/// </summary>
		private void updateListView()
		{
			listViewPlayers.Columns.Add("No", 40, HorizontalAlignment.Left);
			listViewPlayers.Columns.Add("Name", 250, HorizontalAlignment.Left);
			listViewPlayers.Columns.Add("Frags", 50, HorizontalAlignment.Left);
			listViewPlayers.Columns.Add("Online", 70, HorizontalAlignment.Left);
		}

		
		/// <summary>
		/// Replaces the whole player list on every call. Each row of arrayPlayers must hold at
		/// least four strings, or indexing throws. The Notify check box is re-read from Config, so
		/// a change made elsewhere shows up here.
		/// </summary>
		public virtual void setPlayers( int noOfPlayers, String[][] arrayPlayers)
		{
			checkBoxNotify.Checked = Config.getNotifyOn();

			// No of players
			textNoOfPlayers.Text = ""+noOfPlayers;

			// ListView
			listViewPlayers.Items.Clear();
			for(int i=0; i<arrayPlayers.Length; i++)
			{
				String[] item = new String[]{arrayPlayers[i][0],
											 arrayPlayers[i][1],
											 arrayPlayers[i][2],
											 arrayPlayers[i][3]};

				ListViewItem listViewItem = new ListViewItem(item);
				listViewPlayers.Items.Add(listViewItem);
			}

			// Tray icon
			if(noOfPlayers >= Config.getNotifyThreshold())
				notifyIconTray.Icon = iconConnected;
			else
				notifyIconTray.Icon = iconNormal;

			notifyIconTray.Text = "CS Info: " + noOfPlayers + " players connected";

			// Statusbar
			setStatusbar();
		}

		/// <summary>
		/// Both values are shown as they are, with no trimming or null check.
		/// </summary>
		public virtual void setInfo( String hostname, String map)
		{
			textHostname.Text = hostname;
			textMap.Text = map;
		}

		/// <summary>
		/// Rebuilds both status bar panels from Config and the current time. The checking tag
		/// follows isChecking.
		/// </summary>
		private void setStatusbar()
		{
			String server = "Server: " + Config.getServer() + ":" + Config.getPort();
			String lastUpdated = "Last checked: " + getFormattedDate();
		
			if(isChecking)
				lastUpdated = lastUpdated + "  [Checking...]";
			else
				lastUpdated = lastUpdated + "  [Not checking...]";

			statusBarPanelServer.Text = server;
			statusBarPanelUpdated.Text = lastUpdated;
		}

		/// <summary>
		/// Same layout as setStatusbar, but the server panel is marked as an error and no checking
		/// tag is added.
		/// </summary>
		public virtual void setStatusbarError()
		{
			String server = "Server: " + Config.getServer() + ":" + Config.getPort() + " <ERROR!>";

			String lastUpdated = "Last checked: " + getFormattedDate();

			statusBarPanelServer.Text = server;
			statusBarPanelUpdated.Text = lastUpdated;
		}
		
		/// <summary>
		/// Appends one timestamped line per call to the read-only status box on the Status tab.
		/// </summary>
		public virtual void setStatus( String text)
		{	
			this.textStatus.AppendText(getFormattedDate() + ": " + text + "\n");
		}

		/// <summary>
		/// Shows the text in the status box and also writes it to the Log singleton under the
		/// source name "CS Info".
		/// </summary>
		public virtual void setException( String text)
		{
			setStatus(text);
			Log.Log.getInstance().log("CS Info", text);
		}

		/// <summary>
		/// Protocol errors are handled exactly like other exceptions.
		/// </summary>
		public virtual void setProtocolException( String text)
		{
			setException(text);
		}

		public virtual String getFormattedDate()
		{
			// DD.MM.YYYY HH:MM:SS
			DateTime dtNow = DateTime.Now;
			string dateFormat = "dd.MM.yyyy HH:mm:ss";
			// The invariant culture keeps the separators and digits the same on every locale.
			return dtNow.ToString(dateFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo);
		}

		public virtual void setNotifyOn( bool notifyOn)
		{
			checkBoxNotify.Checked = notifyOn;
		}

		/// <summary>
		/// Server and the three notify-type flags are stored before the try. A number that fails to
		/// parse skips only the numeric settings after it. An empty or half-typed threshold throws
		/// FormatException, which is shown in the status box and logged rather than raised. Delay
		/// is typed in seconds, so "5" is stored as 5000 ms.
		/// </summary>
		private void newConfig()
		{
			Config.setServer(textServer.Text);
			Config.setNotifyMailOn(checkBoxMailOn.Checked);
			Config.setNotifyNetSendOn(checkBoxNetSendOn.Checked);
			Config.setNotifyPopupOn(checkBoxPopupOn.Checked);
			try
			{
				Config.setPort(Int32.Parse(textPort.Text));
				Config.setDelayMs(Int32.Parse(textDelay.Text) * 1000);
				Config.setNotifyThreshold(Int32.Parse(textNotifyThreshold.Text));
			}
			catch (Exception e)
			{
				setException(e.ToString());
			}
		}

		#region Events
		/// <summary>
		/// Writes the current settings first, so the listener starts with them. A listener that
		/// exists but is no longer alive is not replaced; start is called on the same object again.
		/// </summary>
		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			newConfig();
			if(listener == null) //First time
				listener = new CSProtocol(this);
			else if(listener.isAlive()) //Thread already alive
			{	
				listener.stop();
				listener = null;
				listener = new CSProtocol(this);
			}
			listener.start();
			
			setStatus("Starting...");
			isChecking = true;
			setStatusbar();
		}
		
		/// <summary>
		/// Safe to press when nothing is running: only the status text, the flag and the status bar
		/// change.
		/// </summary>
		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			if(listener != null && listener.isAlive())
			{
				listener.stop();
				listener = null;
			}
			setStatus("Stopping...");
			isChecking = false;
			setStatusbar();
		}
	
		/// <summary>
		/// Restores the window only from minimized, but always brings it to the front.
		/// </summary>
		private void menuItemShow_Click(object sender, System.EventArgs e)
		{
			if(WindowState.Equals(FormWindowState.Minimized))
			{
				Show();
				WindowState = FormWindowState.Normal;
			}
			Activate();
		}

		/// <summary>
		/// The window is hidden first and then marked minimized, which leaves only the tray icon,
		/// since ShowInTaskbar is false.
		/// </summary>
		private void menuItemToTray_Click(object sender, System.EventArgs e)
		{
			if(!WindowState.Equals(FormWindowState.Minimized))
			{
				Hide();
				WindowState = FormWindowState.Minimized;
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Toggles between tray and window. A maximized window matches neither branch and is left
		/// as it is.
		/// </summary>
		private void notifyIconTray_DoubleClick(object Sender, EventArgs e)
		{
			if(WindowState.Equals(FormWindowState.Minimized))
			{
				Show();
				WindowState = FormWindowState.Normal;
				Activate();
			}
			else if(WindowState.Equals(FormWindowState.Normal))
			{
				Hide();
				WindowState = FormWindowState.Minimized;
			}
		}
		
		/// <summary>
		/// Writes the check state straight to Config. Setting Checked from code, as setPlayers and
		/// setNotifyOn do, also passes through here.
		/// </summary>
		private void checkBoxNotify_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBoxNotify.Checked)
				Config.setNotifyOn(true);
			else
				Config.setNotifyOn(false);
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			// The constructor has already shown the window; Run keeps the message loop going until
			// the form closes.
			Application.Run(new CSInfo());
		}

		private void linkLabelHomepage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("www.author.example");
		}

		private void linkLabelMail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The mailto scheme lets the shell hand the address to the default mail program.
			System.Diagnostics.Process.Start("mailto:author@author.example");
		}

		/// <summary>
		/// This runs on every keystroke, so each edit goes straight to Config.
		/// </summary>
		private void textNotifyThreshold_TextChanged(object sender, System.EventArgs e)
		{
			newConfig();
		}

		private void checkBoxMailOn_CheckedChanged(object sender, System.EventArgs e)
		{
			newConfig();
		}

		private void checkBoxNetSendOn_CheckedChanged(object sender, System.EventArgs e)
		{
			newConfig();
		}

		private void checkBoxPopupOn_CheckedChanged(object sender, System.EventArgs e)
		{
			newConfig();
		}
		#endregion		

		private void buttonLoadHelp_Click(object sender, System.EventArgs e)
		{
			// Navigate takes its optional arguments by reference, so one null object serves for
			// all four.
			object objNull = null;
			Cursor.Current = Cursors.WaitCursor;
			this.webBrowser.Navigate(this.textHelpPage.Text, ref objNull, ref objNull, ref objNull, ref objNull);
			Cursor.Current = Cursors.Default;
		}

		private void buttonStartCS_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, "Out of order at the moment. Sorry...", "Join error", MessageBoxButtons.OK, MessageBoxIcon.Information); 
		}

		/// <summary>
		/// When the window loses focus while minimized, it is hidden so that only the tray icon
		/// remains.
		/// </summary>
		private void CSInfo_Deactivate(object sender, System.EventArgs e)
		{
			if(WindowState.Equals(FormWindowState.Minimized))
			{
				Hide();
				WindowState = FormWindowState.Minimized;
			}
		}
	}
}
