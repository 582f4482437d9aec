/*
 * Holds the program's settings as static fields, so every part of the program reads the same
 * values without keeping an instance. ConfigReader fills them once from the XML file through the
 * setters, and other code reads them back through the matching getters. Until a setter runs,
 * strings are null, numbers are zero and flags are false, while the two recipient lists start as
 * empty arrays. The two delay values are kept in milliseconds even though the file gives seconds.
 */
namespace CS_Info
{
	public class Config
	{
		private static string server;

		private static int port;

		/// <summary>
		/// Polling delay in milliseconds; ConfigReader stores the file's seconds times 1000, so a
		/// file value of 30 becomes 30000.
		/// </summary>
		private static long delayMs;

		private static int notifyThreshold;

		private static bool notifyMailOn;

		private static bool notifyNetSendOn;

		private static bool notifyPopupOn;

		/// <summary>
		/// Starts as an empty array rather than null, so code that loops over the recipients before
		/// the config is read sees zero entries.
		/// </summary>
		private static string[] mailTo = new string[0];

		private static string[] netSendTo = new string[0];

		private static bool autostart;

		private static bool notifyOnce;

		/// <summary>
		/// Also in milliseconds, converted from the file's notifyDelayS the same way as delayMs.
		/// </summary>
		private static long notifyDelayMs;

		private static bool startMinimized;

		private static string helpPage;

		private static string csProgram;

		/// <summary>
		/// ConfigReader never sets this flag, so it stays false until setNotifyOn is called.
		/// </summary>
		private static bool notifyOn;

		public static void  setServer(string _server)
		{
			server = _server;
		}

		public static string getServer()
		{
			return server;
		}

		public static void  setPort(int _port)
		{
			port = _port;
		}

		public static int getPort()
		{
			return port;
		}

		public static void  setDelayMs(long _delayMs)
		{
			delayMs = _delayMs;
		}

		public static long getDelayMs()
		{
			return delayMs;
		}

		public static void  setNotifyThreshold(int _notifyThreshold)
		{
			notifyThreshold = _notifyThreshold;
		}

		public static int getNotifyThreshold()
		{
			return notifyThreshold;
		}

		public static void  setNotifyMailOn(bool _notifyMailOn)
		{
			notifyMailOn = _notifyMailOn;
		}

		public static bool getNotifyMailOn()
		{
			return notifyMailOn;
		}

		public static void  setNotifyNetSendOn(bool _notifyNetSendOn)
		{
			notifyNetSendOn = _notifyNetSendOn;
		}

		public static bool getNotifyNetSendOn()
		{
			return notifyNetSendOn;
		}

		public static void setNotifyPopupOn(bool _notifyPopupOn)
		{
			notifyPopupOn = _notifyPopupOn;
		}

		public static bool getNotifyPopupOn()
		{
			return notifyPopupOn;
		}

		/// <summary>
		/// Stores the caller's array reference, not a copy, so later edits to that array show up in
		/// getMailTo.
		/// </summary>
		public static void setMailTo(string []_mailTo)
		{
			mailTo = _mailTo;
		}

		public static string[] getMailTo()
		{
			return mailTo;
		}
		
		public static void setNetSendTo(string []_netSendTo)
		{
			netSendTo = _netSendTo;
		}

		public static string[] getNetSendTo()
		{
			return netSendTo;
		}

		public static void  setAutostart(bool _autostart)
		{
			autostart = _autostart;
		}

		public static bool getAutostart()
		{
			return autostart;
		}

		public static void setNotifyOnce(bool _notifyOnce)
		{
			notifyOnce = _notifyOnce;
		}

		public static bool getNotifyOnce()
		{
			return notifyOnce;
		}

		public static void  setNotifyDelayMs(long _notifyDelayMs)
		{
			notifyDelayMs = _notifyDelayMs;
		}

		public static long getNotifyDelayMs()
		{
			return notifyDelayMs;
		}

		public static void  setStartMinimized(bool _startMinimized)
		{
			startMinimized = _startMinimized;
		}

		public static bool getStartMinimized()
		{
			return startMinimized;
		}

		public static void  setHelpPage(string _helpPage)
		{
			helpPage = _helpPage;
		}

		public static string getHelpPage()
		{
			return helpPage;
		}

		public static void  setCSProgram(string _csProgram)
		{
			csProgram = _csProgram;
		}

		public static string getCSProgram()
		{
			return csProgram;
		}

		public static void  setNotifyOn(bool _notifyOn)
		{
			notifyOn = _notifyOn;
		}

		public static bool getNotifyOn()
		{
			return notifyOn;
		}
	}
}
