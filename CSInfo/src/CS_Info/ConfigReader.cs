/*
 * Loads the settings from an XML file in the current directory and copies each value into Config
 * through its static setters, all inside the constructor. Progress and failures go to the parent
 * CSInfo through setStatus and setException. The helpers read one node as a string, int or
 * boolean, or all matching nodes as a string array. If any step throws, reading stops at that
 * setting, so settings read earlier keep their new values and later ones keep whatever Config held
 * before.
 */
namespace CS_Info
{
	using System;
	using System.IO;
	using System.Xml.XPath;

	public class ConfigReader
	{
		private XPathDocument doc;

		private XPathNavigator nav;

		private CSInfo parent;

		public ConfigReader(CSInfo parent)
		{
			this.parent = parent;
			try
			{
				System.String path = Directory.GetCurrentDirectory();
				// The path is built from the working directory, so it depends on where the process
				// was started from.
				this.doc = new XPathDocument(path + "\\CS Info Config.xml");
				this.nav = this.doc.CreateNavigator();

				parent.setStatus("Config reading started...");

				Config.setServer(getSingleString("//csinfo/config/server"));
				Config.setPort(getSingleInt("//csinfo/config/port"));
				// The seconds are multiplied as an int and only then widened to long, so a file
				// value of 45 is stored as 45000.
				Config.setDelayMs(getSingleInt("//csinfo/config/delayS")
					* 1000);
				Config.setNotifyThreshold(getSingleInt(
					"//csinfo/config/notifyThreshold"));
				Config.setNotifyMailOn(getSingleBoolean(
					"//csinfo/config/notifyMailOn"));
				Config.setNotifyNetSendOn(getSingleBoolean(
					"//csinfo/config/notifyNetSendOn"));
				Config.setNotifyPopupOn(getSingleBoolean(
					"//csinfo/config/notifyPopupOn"));
				Config.setAutostart(getSingleBoolean(
					"//csinfo/config/autostart"));
				Config.setNotifyOnce(getSingleBoolean(
					"//csinfo/config/notifyOnce"));
				Config.setNotifyDelayMs(getSingleInt(
					"//csinfo/config/notifyDelayS") * 1000);
				Config.setStartMinimized(getSingleBoolean(
					"//csinfo/config/startMinimized"));
				Config.setHelpPage(getSingleString(
					"//csinfo/config/helpPage"));
				Config.setCSProgram(getSingleString(
					"//csinfo/config/csprogram"));

				Config.setMailTo(getSeveralString(
					"//csinfo/users/mail/mailaddr"));
				Config.setNetSendTo(getSeveralString(
					"//csinfo/users/netsend/host"));
			}
			catch (Exception e)
			{
				// A missing file, a missing node or a non-numeric value all end up here, and only
				// the exception text is passed on to the parent.
				parent.setException(e.ToString());
			}
			// Reached on both success and failure, so the parent always gets this closing status.
			parent.setStatus("Config reading stopped...");
		}

		private string getSingleString(System.String exp)
		{
				XPathExpression expr = this.nav.Compile(exp);
				XPathNodeIterator iter = this.nav.Select(expr);
				iter.MoveNext();
				XPathNavigator navres = iter.Current;
				// For an element, Value is the concatenated text of all its descendants, and only
				// the first match in document order is used.
				return navres.Value;
		}

		private int getSingleInt(System.String exp)
		{
				return Int32.Parse(getSingleString(exp));
		}

		private bool getSingleBoolean(System.String exp)
		{
				string ret = getSingleString(exp);
				// The comparison ignores case, so "True" and "TRUE" give true, while any other
				// text, such as "yes" or "1", gives false.
				return ret.ToLower().Equals("true") ? true : false;
		}

		private string[] getSeveralString(System.String exp)
		{
				XPathExpression expr = this.nav.Compile(exp);
				XPathNodeIterator iter = this.nav.Select(expr);
				// The array is sized from Count, and each loop pass moves once, so three mailaddr
				// nodes give three entries in document order, and no matches give an empty array.
				string[] returnValue = new string[iter.Count];
				for (int i = 0; i < iter.Count; i++)
				{
					iter.MoveNext();
					XPathNavigator navres = iter.Current;
					returnValue[i] = navres.Value;
				}
				return returnValue;
		}
	}
}
