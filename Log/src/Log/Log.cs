/*
 * Appends timestamped lines to a .log file in the current directory through one shared instance,
 * created on the first getInstance call, whose date formatter is reused for every entry.
 */
using System;
using System.IO;

namespace Log
{
	public class Log 
	{
		private static Log instance = null;
		private java.text.SimpleDateFormat formatter = null;
		private Log()
		{
			formatter = new java.text.SimpleDateFormat("dd.MM.yyyy HH:mm:ss");
		}
		public static Log getInstance()
		{
			 if (instance == null) 
            {
                instance = new Log();
            }
            return instance;
		}
		public virtual void  log(String filename, String text)
		{
			String path = System.IO.Directory.GetCurrentDirectory() + "\\" + filename + ".log";
			// Passing true opens the file in append mode, so earlier entries are kept.
			java.io.FileOutputStream file = new java.io.FileOutputStream(path, true);
			String line = formatter.format(new java.util.Date()) + ": " + text + "\r\n";
			file.write(com.ms.vjsharp.lang.StringImpl.getBytes(line));
			file.close();

		}
	}
}
