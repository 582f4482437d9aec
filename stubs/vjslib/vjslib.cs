// Stand-in for Visual J#'s runtime (vjslib): only the members that CS Info and Log call,
// doing their work on .NET.
namespace java.lang
{
	public class Thread
	{
		private global::System.Threading.Thread thread = null;

		public virtual void run()
		{
		}

		public virtual void start()
		{
			thread = new global::System.Threading.Thread(new global::System.Threading.ThreadStart(run));
			thread.IsBackground = true;
			thread.Start();
		}

		public void stop()
		{
			if (thread != null)
				thread.Abort();
		}

		public bool isAlive()
		{
			return thread != null && thread.IsAlive;
		}

		public static void sleep(long millis)
		{
			try
			{
				global::System.Threading.Thread.Sleep((int)millis);
			}
			catch (global::System.Threading.ThreadInterruptedException)
			{
				throw new InterruptedException();
			}
		}
	}

	public class InterruptedException : global::System.Exception
	{
	}

	public class PrintStream
	{
		public virtual void print(string s)
		{
			global::System.Console.Write(s);
		}
	}

	public class System
	{
		public static readonly PrintStream @out = new PrintStream();
	}
}

namespace java.util
{
	public class Date
	{
		internal global::System.DateTime time = global::System.DateTime.Now;
	}
}

namespace java.text
{
	public class SimpleDateFormat
	{
		private string pattern;

		// Patterns such as "dd.MM.yyyy HH:mm:ss" read the same in Java and .NET
		public SimpleDateFormat(string pattern)
		{
			this.pattern = pattern;
		}

		/// <summary>
		/// The invariant culture is used here, whereas Java's SimpleDateFormat uses the default
		/// locale, so month or day names would come out in English.
		/// </summary>
		public virtual string format(java.util.Date date)
		{
			return date.time.ToString(pattern, global::System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

namespace java.io
{
	public class FileOutputStream
	{
		private global::System.IO.FileStream stream;

		public FileOutputStream(string name, bool append)
		{
			stream = new global::System.IO.FileStream(name, append ? global::System.IO.FileMode.Append : global::System.IO.FileMode.Create, global::System.IO.FileAccess.Write);
		}

		public virtual void write(sbyte[] bytes)
		{
			stream.Write((byte[])(global::System.Array)bytes, 0, bytes.Length);
		}

		public virtual void close()
		{
			stream.Close();
		}
	}
}

namespace com.ms.vjsharp.lang
{
	public class StringImpl
	{
		// Bytes in the platform's default encoding, as Java's String.getBytes()
		public static sbyte[] getBytes(string s)
		{
			return (sbyte[])(global::System.Array)global::System.Text.Encoding.Default.GetBytes(s);
		}
	}
}
