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
			String path = new java.lang.StringBuffer(System.IO.Directory.GetCurrentDirectory()).append("\\").append(filename).append(".log").ToString();
			java.io.FileOutputStream file = new java.io.FileOutputStream(path, true);
			String line = new java.lang.StringBuffer(formatter.format(new java.util.Date())).append(": ").append(text).append("\r\n").ToString();
			file.write(com.ms.vjsharp.lang.StringImpl.getBytes(line));
			file.close();

		}
	}
}
