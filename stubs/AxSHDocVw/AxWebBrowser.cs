// Stand-in for the Internet Explorer control (AxSHDocVw.AxWebBrowser): a plain control that
// loads an address (a file or http address; a relative one against the current folder)
// and shows its text.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private TextBox textPage = new TextBox();

		public ContainerControl ContainingControl;

		public AxHost.State OcxState;

		public AxWebBrowser()
		{
			textPage.Multiline = true;
			textPage.ReadOnly = true;
			textPage.ScrollBars = ScrollBars.Both;
			textPage.Dock = DockStyle.Fill;
			Controls.Add(textPage);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Navigate(string URL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			try
			{
				Uri address;
				if (!Uri.TryCreate(URL, UriKind.Absolute, out address))
					address = new Uri(Path.GetFullPath(URL));
				textPage.Text = new WebClient().DownloadString(address);
			}
			catch (Exception e)
			{
				textPage.Text = e.Message;
			}
		}
	}
}
