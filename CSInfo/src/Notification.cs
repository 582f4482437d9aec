/*
 * Builds a message when the player count reaches the configured threshold and sends it by mail, by
 * net send and as a popup, each only if its config flag is on. Mail and net send start one thread
 * per recipient, which is never joined, so slow delivery does not hold up the caller, and each
 * thread swallows its own errors. With notify-once set, notification is switched off in both
 * Config and the parent form, and a sleeping thread may switch it back on after a delay.
 */
using System;
using System.Windows.Forms;

namespace CS_Info {	
	public class Notification {
		private CSInfo parent = null;
		public Notification(CSInfo parent) {
			this.parent = parent;
		}

		public virtual void notify(int noOfPlayers, String[][] arrayPlayers) {
			if(noOfPlayers >= Config.getNotifyThreshold()) {
				String message;
				message = "Hi\n\n"+noOfPlayers+" players have now connected to "+Config.getServer()+":"+Config.getPort();
				message += "\n\nTime is now: "+parent.getFormattedDate();
				message += "\n\nPlayer(s): ";
				// Every name but the last gets a trailing comma; the last is added after the loop
				// so the list ends without a separator.
				for(int i = 0; i < arrayPlayers.Length-1; i++) 
					message += arrayPlayers[i][1]+", ";
				message += arrayPlayers[arrayPlayers.Length-1][1];
				message += "\n\nIf you do not want this information, please contact the administrator";
				String caption = "CS Info: Player(s) have connected...";

				if(Config.getNotifyMailOn()) {
					String[] mailTo = Config.getMailTo();
					for(int i = 0; i < mailTo.Length; i++) {
						MailThread mail = new MailThread(this, mailTo[i], message, caption);
						mail.start();
					}
				}

				if(Config.getNotifyNetSendOn()) {
					String[] netSendTo = Config.getNetSendTo();
					for(int i = 0; i < netSendTo.Length; i++) {
						NetSendThread netSend = new NetSendThread(this, netSendTo[i], message, caption);
						netSend.start();
					}
				}

				if(Config.getNotifyPopupOn())
					MessageBox.Show(parent, message,
									caption,
									MessageBoxButtons.OK, 
									MessageBoxIcon.Information);

				if(Config.getNotifyOnce()) {
					Config.setNotifyOn(false);
					parent.setNotifyOn(false);

					// A configured delay of -1 seconds leaves notification off; any other delay
					// starts a NotifyThreadSleep that turns it back on once the delay has passed.
					if(Config.getNotifyDelayMs() != -1 * 1000) { // notifyDelayS -1, in ms
						java.lang.Thread notifyOnAgain = new NotifyThreadSleep(this);
						notifyOnAgain.start();
					}					
				}

				parent.setStatus("Notified...");
			}
		}
		class MailThread : java.lang.Thread {
			private String mailTo, message, caption;
			private Notification owner;
			
			public MailThread(Notification owner, String mailTo, String message, String caption) {
				this.owner    = owner;
				this.mailTo   = mailTo;
				this.message  = message;
				this.caption  = caption;
			}

			public override void run() {
				try {
					System.Web.Mail.MailMessage objMail = new System.Web.Mail.MailMessage();
					objMail.From	= "notifier@mail.example";
					objMail.To		= mailTo;
					objMail.Subject = caption;
					objMail.Body	= message;

					System.Web.Mail.SmtpMail.Send(objMail);

					// The status is set only if Send returned without throwing.
					owner.parent.setStatus("Mailing to: "+mailTo);
					java.lang.Thread.sleep(1000);
				} catch(Exception) {

				}
			}
		}

		class NetSendThread : java.lang.Thread {
			private String netSendTo, message, caption;
			private Notification owner;
			
			public NetSendThread(Notification owner, String netSendTo, String message, String caption) {
				this.owner      = owner;
				this.netSendTo  = netSendTo;
				this.message  = message;
				this.caption  = caption;
			}

			public override void run() {
				try {
					System.Diagnostics.Process p = new System.Diagnostics.Process();
					p.StartInfo.FileName = "net";
					// The message is quoted so its spaces and quotes reach net as one argument.
					p.StartInfo.Arguments = "send "+netSendTo+" "+quoteArgument(message);
					p.Start();

					owner.parent.setStatus("Net sending to: "+netSendTo);
					java.lang.Thread.sleep(1000);
				} catch(Exception) {

				}
			}

			// Wraps the text as a single command line argument
			private static String quoteArgument(String arg) {
				// Backslashes are counted rather than copied, because their meaning depends on the
				// next character: before a quote they are doubled and one more is added to escape
				// the quote, so a"b becomes "a\"b"; before any other character they are kept as
				// they are.
				System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
				int backslashes = 0;
				foreach(char c in arg) {
					if(c == '\\') {
						backslashes++;
					} else if(c == '"') {
						sb.Append('\\', backslashes * 2 + 1);
						sb.Append('"');
						backslashes = 0;
					} else {
						sb.Append('\\', backslashes);
						sb.Append(c);
						backslashes = 0;
					}
				}
				// Trailing backslashes are doubled so the closing quote is not escaped, e.g. ab\
				// becomes "ab\\".
				sb.Append('\\', backslashes * 2);
				sb.Append('"');
				return sb.ToString();
			}
		}

		class NotifyThreadSleep : java.lang.Thread {
			private Notification owner;

			public NotifyThreadSleep(Notification owner) {
				this.owner = owner;
			}

			public override void run() {
				try {				
					// If the sleep throws, the exception is ignored and notification is turned
					// back on early.
					java.lang.Thread.sleep(Config.getNotifyDelayMs());
				} catch(Exception) {
				}

				Config.setNotifyOn(true);
				owner.parent.setNotifyOn(true);
			}
		}
	}
}
