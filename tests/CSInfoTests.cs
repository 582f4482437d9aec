using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CS_Info.Tests
{
	// Runs the program's own CSInfo as Main makes it, each time in a folder of its own with the
	// shipped config (the icons stay in the program's folder), against the Half-Life server
	// stand-in on a loopback port.
	public class CSInfoTests
	{
		const int serverPort = 27115;
		const int silentPort = 27116;
		/// <summary>
		/// The shipped help and config are read from here, since each test moves the current
		/// directory elsewhere.
		/// </summary>
		static readonly string outputFolder = AppDomain.CurrentDomain.BaseDirectory;

		static CSInfoTests()
		{
			// Players are given as name:number:seconds connected; the player tests read them back,
			// e.g. Alice's 3600 seconds shows as 01:..:.. and her 12 in the third column.
			HLDS.HalfLifeServer server = new HLDS.HalfLifeServer(new string[] {"-port", "" + serverPort,
				"-name", "Test CS server", "-map", "de_aztec", "Alice:12:3600", "Bob:3:59", "Carol:0:7"});
			// A background thread does not keep the test process alive after the last test.
			Thread thread = new Thread(server.serve);
			thread.IsBackground = true;
			thread.Start();
		}

		// Starts the program with the shipped config, each pair of strings replaced in it
		private static CSInfo start(params string[] replacements)
		{
			// A new folder per call means the log, net-send.txt and config start absent or fresh,
			// which the tests that check files rely on.
			string folder = Path.Combine(Path.GetTempPath(), "csinfo-" + Guid.NewGuid());
			Directory.CreateDirectory(folder);
			File.Copy(Path.Combine(outputFolder, "CS Info Help.txt"), Path.Combine(folder, "CS Info Help.txt"));
			string config = File.ReadAllText(Path.Combine(outputFolder, "CS Info Config.xml"));
			// Replacements come in pairs, old then new, and each replaces every occurrence; e.g.
			// ("<port>27015</port>", "<port>x</port>") breaks the port, while a pair that matches
			// nothing leaves the config unchanged without notice. An odd count throws on the
			// missing partner.
			for (int i = 0; i < replacements.Length; i += 2)
				config = config.Replace(replacements[i], replacements[i + 1]);
			File.WriteAllText(Path.Combine(folder, "CS Info Config.xml"), config);
			// The form reads its config and help page and writes its log relative to the current
			// folder, so this must come before it is built.
			Directory.SetCurrentDirectory(folder);

			// Config is reached through static methods, so without this a notify flag switched on
			// by an earlier test would carry over.
			Config.setNotifyOn(false);
			CSInfo form = new CSInfo();
			GC.SuppressFinalize(form); // its Dispose ends the process
			return form;
		}

		// Start checking, with the Config tab pointed at a loopback port and a delay of one second
		private static void startChecking(CSInfo form, int port)
		{
			// A delay of one second gives roughly one query round per second, which the timing
			// assertions below count on.
			get<TextBox>(form, "textPort").Text = "" + port;
			get<TextBox>(form, "textDelay").Text = "1";
			call(form, "buttonStart_Click");
		}

		private static T get<T>(CSInfo form, string name)
		{
			// A misspelt name makes GetField return null and this throw NullReferenceException; a
			// field of another type throws InvalidCastException.
			return (T)typeof(CSInfo).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void call(CSInfo form, string name)
		{
			// Handlers run synchronously on the test thread; an exception inside one arrives
			// wrapped in TargetInvocationException.
			typeof(CSInfo).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] {null, EventArgs.Empty});
		}

		private static string status(CSInfo form)
		{
			return get<RichTextBox>(form, "textStatus").Text;
		}

		private static int count(string text, string pattern)
		{
			// Patterns are regular expressions, so dots and brackets act as such:
			// "player[12]@mail.example" counts both player1 and player2.
			return Regex.Matches(text, pattern).Count;
		}

		private static bool waitFor(Func<bool> condition, double seconds)
		{
			// The loop runs at least once, so even a condition already true costs one 100 ms pump,
			// and waitFor(() => false, n) serves as a plain n-second pump.
			DateTime end = DateTime.Now.AddSeconds(seconds);
			do
			{
				// Pumping lets updates posted to the form from the listener thread reach its
				// controls, which the condition then reads.
				Application.DoEvents();
				Thread.Sleep(100);
			}
			while (!condition() && DateTime.Now < end);
			// The condition is checked once more so a timeout reports its final state.
			return condition();
		}

		[Fact]
		public void startShowsTheConfig()
		{
			CSInfo form = start();

			Assert.Equal("127.0.0.1", get<TextBox>(form, "textServer").Text);
			Assert.Equal("27015", get<TextBox>(form, "textPort").Text);
			Assert.Equal("10", get<TextBox>(form, "textDelay").Text);
			Assert.Equal("3", get<TextBox>(form, "textNotifyThreshold").Text);
			Assert.Equal("player1@mail.example player2@mail.example ", get<TextBox>(form, "textMailTo").Text);
			Assert.Equal("PLAYER1-PC PLAYER2-PC ", get<TextBox>(form, "textNetSendTo").Text);
			Assert.True(get<CheckBox>(form, "checkBoxMailOn").Checked);
			Assert.True(get<CheckBox>(form, "checkBoxNetSendOn").Checked);
			Assert.True(get<CheckBox>(form, "checkBoxPopupOn").Checked);
			Assert.Equal("CS Info Help.txt", get<TextBox>(form, "textHelpPage").Text);
			Assert.Matches(@"\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d: Config reading started...\n.*Config reading stopped...\n$", status(form));
		}

		[Fact]
		public void aBrokenOrMissingConfigIsReported()
		{
			// The port no longer parses, which must give exactly one dated FormatException line in
			// the status and a dated first line in CS Info.log.
			CSInfo form = start("<port>27015</port>", "<port>x</port>");

			Assert.Equal(1, count(status(form), @"\d\d:\d\d:\d\d: System.FormatException"));
			Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d: System.FormatException", File.ReadAllText("CS Info.log"));
			Assert.Contains("Config reading stopped...", status(form));

			File.Delete("CS Info Config.xml");
			// Built in the same folder after the config is gone, so a missing file is reported.
			form = new CSInfo();
			GC.SuppressFinalize(form);
			Assert.Equal(1, count(status(form), @"\d\d:\d\d:\d\d: System.IO.FileNotFoundException"));
		}

		[Fact]
		public void newConfigTakesEditedFieldsAndReportsOneThatIsNotANumber()
		{
			CSInfo form = start();
			TextBox threshold = get<TextBox>(form, "textNotifyThreshold");

			// Edits take effect in Config at once, with no button pressed.
			threshold.Text = "5";
			get<CheckBox>(form, "checkBoxMailOn").Checked = false;
			Assert.Equal(5, Config.getNotifyThreshold());
			Assert.False(Config.getNotifyMailOn());
			Assert.True(Config.getNotifyNetSendOn());

			// An empty threshold is reported as a FormatException and Config keeps its previous
			// value of 5.
			threshold.Text = "";
			Assert.Equal(5, Config.getNotifyThreshold());
			Assert.Equal(1, count(status(form), @"\d\d:\d\d:\d\d: System.FormatException"));
		}

		[Fact]
		public void startCheckingShowsThePlayersAndStopCheckingStops()
		{
			CSInfo form = start();
			startChecking(form, serverPort);
			CSProtocol listener = get<CSProtocol>(form, "listener");
			try
			{
				// A non-empty map marks the first processed reply; the status text is the failure
				// message.
				Assert.True(waitFor(() => get<TextBox>(form, "textMap").Text != "", 10), status(form));
				Assert.Equal("3", get<TextBox>(form, "textNoOfPlayers").Text);
				ListView.ListViewItemCollection players = get<ListView>(form, "listViewPlayers").Items;
				Assert.Equal(3, players.Count);
				Assert.Equal(new string[] {"1", "Alice", "12"}, new string[] {players[0].SubItems[0].Text, players[0].SubItems[1].Text, players[0].SubItems[2].Text});
				Assert.Equal(new string[] {"3", "Carol", "0"}, new string[] {players[2].SubItems[0].Text, players[2].SubItems[1].Text, players[2].SubItems[2].Text});
				Assert.Matches(@"^01:\d\d:\d\d$", players[0].SubItems[3].Text);
				Assert.Matches(@"^00:\d\d:\d\d$", players[1].SubItems[3].Text);
				Assert.Equal("Test CS server", get<TextBox>(form, "textHostname").Text);
				Assert.Equal("de_aztec", get<TextBox>(form, "textMap").Text);
				Assert.Equal("CS Info: 3 players connected", get<NotifyIcon>(form, "notifyIconTray").Text);
				// With three players and the shipped threshold of 3 the tray shows iconConnected;
				// with threshold 4 the same three players keep iconNormal.
				Assert.Same(get<System.Drawing.Icon>(form, "iconConnected"), get<NotifyIcon>(form, "notifyIconTray").Icon);
				Assert.Equal("Server: 127.0.0.1:" + serverPort, get<StatusBarPanel>(form, "statusBarPanelServer").Text);
				Assert.EndsWith("[Checking...]", get<StatusBarPanel>(form, "statusBarPanelUpdated").Text);
			}
			finally
			{
				call(form, "buttonStop_Click");
			}
			// The listener was taken before stopping, so its thread can be watched until it ends.
			Assert.True(waitFor(() => !listener.isAlive(), 5));
			Assert.EndsWith("[Not checking...]", get<StatusBarPanel>(form, "statusBarPanelUpdated").Text);
		}

		[Fact]
		public void aServerThatDoesNotAnswerOrAnswersWronglyIsReportedOnceAndAskedEachDelay()
		{
			CSInfo form = start();
			startChecking(form, silentPort);
			UdpClient server = null;
			try
			{
				// With nothing bound the query fails; 2.5 more seconds give about two more failed
				// rounds, which must still leave one dated report.
				Assert.True(waitFor(() => count(status(form), "SocketException") > 0, 5));
				Thread.Sleep(2500);
				Assert.EndsWith("<ERROR!>", get<StatusBarPanel>(form, "statusBarPanelServer").Text);
				Assert.Equal(1, count(status(form), @"\d\d:\d\d:\d\d: System.Net.Sockets.SocketException"));

				// Now it answers every query with a reply too short for its 255 players
				server = new UdpClient(new IPEndPoint(IPAddress.Loopback, silentPort));
				// The timeout lets the loop re-check its 3-second end; a timed-out receive throws
				// and is skipped without counting.
				server.Client.ReceiveTimeout = 500;
				int queries = 0;
				DateTime end = DateTime.Now.AddSeconds(3);
				while (DateTime.Now < end)
				{
					IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
					try
					{
						server.Receive(ref client);
					}
					catch (SocketException)
					{
						continue;
					}
					queries++;
					server.Send(new byte[] {255, 255, 255, 255, 68, 255}, 6, client);
				}
				Assert.InRange(queries, 2, 10); // a challenge and a players query each second
				// The one dated System line is still the earlier SocketException, so the short
				// replies add none.
				Assert.Equal(1, count(status(form), @"\d\d:\d\d:\d\d: System\."));
			}
			finally
			{
				call(form, "buttonStop_Click");
				if (server != null)
					server.Close();
			}
		}

		// Starts checking with Notify on and the popup off; hands back the form after the first notification
		private static CSInfo notifyAtThreshold(string notifyDelayS)
		{
			// The popup is switched off and notifyDelayS set to the argument.
			CSInfo form = start("<notifyPopupOn>true</notifyPopupOn>", "<notifyPopupOn>false</notifyPopupOn>",
				"<notifyDelayS>3600</notifyDelayS>", "<notifyDelayS>" + notifyDelayS + "</notifyDelayS>");
			// Switched on after start, which had reset the notify flag.
			get<CheckBox>(form, "checkBoxNotify").Checked = true;
			startChecking(form, serverPort);
			Assert.True(waitFor(() => status(form).Contains("Notified..."), 10), status(form));
			return form;
		}

		[Fact]
		public void notifyMailsAndNetSendsOnceWhenNotifyDelayIsMinusOne()
		{
			CSInfo form = notifyAtThreshold("-1");
			try
			{
				// One mailing line per address, so two.
				Assert.True(waitFor(() => count(status(form), "Mailing to: player[12]@mail.example") == 2, 10), status(form));
				Assert.True(waitFor(() => File.Exists("net-send.txt") && count(File.ReadAllText("net-send.txt"), "Player\\(s\\): Alice, Bob, Carol") == 2, 5));
				string netSend = File.ReadAllText("net-send.txt");
				Assert.Contains("PLAYER1-PC: Hi\n\n3 players have now connected to 127.0.0.1:" + serverPort, netSend);
				Assert.Contains("PLAYER2-PC: Hi", netSend);
				// Notify delay -1 turns Notify off after one notification: the box is cleared and,
				// three rounds later, Config is still off with one notification.
				Assert.False(get<CheckBox>(form, "checkBoxNotify").Checked);

				Thread.Sleep(3000);
				Assert.False(Config.getNotifyOn());
				Assert.Equal(1, count(status(form), "Notified..."));
			}
			finally
			{
				call(form, "buttonStop_Click");
			}
		}

		[Fact]
		public void notifyComesBackOnAfterNotifyDelay()
		{
			// With a delay of one second Notify comes back on and a second notification follows.
			CSInfo form = notifyAtThreshold("1");
			try
			{
				Assert.True(waitFor(() => count(status(form), "Notified...") >= 2, 10), status(form));
			}
			finally
			{
				call(form, "buttonStop_Click");
				Thread.Sleep(1500); // lets the last notifyDelayS pass before the next test
			}
		}

		[Fact]
		public void belowTheThresholdNothingIsSent()
		{
			// Three players stay below a threshold of 4, so nothing may be sent.
			CSInfo form = start("<notifyThreshold>3</notifyThreshold>", "<notifyThreshold>4</notifyThreshold>");
			get<CheckBox>(form, "checkBoxNotify").Checked = true;
			startChecking(form, serverPort);
			try
			{
				Assert.True(waitFor(() => get<TextBox>(form, "textNoOfPlayers").Text == "3", 10));
				Thread.Sleep(2500);
				Assert.DoesNotContain("Notified...", status(form));
				Assert.DoesNotContain("Mailing to", status(form));
				Assert.False(File.Exists("net-send.txt"));
				Assert.Equal("CS Info: 3 players connected", get<NotifyIcon>(form, "notifyIconTray").Text);
				Assert.Same(get<System.Drawing.Icon>(form, "iconNormal"), get<NotifyIcon>(form, "notifyIconTray").Icon);
			}
			finally
			{
				call(form, "buttonStop_Click");
			}
		}

		[Fact]
		public void trayHidesAndShowsTheWindow()
		{
			CSInfo form = start();

			// The window manager acts on each before the window's state is read, as at a user's pace
			foreach (string[] hideShow in new string[][] {new string[] {"notifyIconTray_DoubleClick", "notifyIconTray_DoubleClick"},
				new string[] {"menuItemToTray_Click", "menuItemShow_Click"}})
			{
				call(form, hideShow[0]);
				waitFor(() => false, 1);
				// Double-clicking the tray icon hides the window the first time and shows it the
				// second.
				Assert.True(!form.Visible && form.WindowState == FormWindowState.Minimized, hideShow[0]);
				call(form, hideShow[1]);
				waitFor(() => false, 1);
				Assert.True(form.Visible && form.WindowState == FormWindowState.Normal, hideShow[1]);
			}
		}

		[Fact]
		public void loadHelpPageShowsThePage()
		{
			CSInfo form = start();
			call(form, "buttonLoadHelp_Click");

			Assert.StartsWith("CS Info - Counter Strike Server Info", get<Control>(form, "webBrowser").Controls[0].Text);
		}

		[Fact]
		public void joinServerShowsItIsOutOfOrder()
		{
			CSInfo form = start();
			string shown = null;
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 200;
			// The message box blocks call while it is open; this Forms timer still ticks inside
			// its message loop every 200 ms, keeps the caption of the first open form whose type
			// name starts with MessageBox and closes it, so call returns.
			closer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.GetType().Name.StartsWith("MessageBox"))
					{
						shown = open.Text;
						open.Close();
						break;
					}
			};
			closer.Start();
			call(form, "buttonStartCS_Click");
			closer.Stop();

			Assert.Equal("Join error", shown);
		}

		[Fact]
		public void logAppendsDatedLines()
		{
			// A fresh current folder makes sure test.log does not exist yet.
			Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "csinfo-" + Guid.NewGuid())).FullName);
			Log.Log.getInstance().log("test", "first");
			Log.Log.getInstance().log("test", "second");

			// Two dated lines, in call order, each ending \r\n, show the second call appended
			// rather than overwrote.
			Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d: first\r\n\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d: second\r\n$", File.ReadAllText("test.log"));
		}
	}
}
