using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Mail;

namespace CS_Info {
	/// <summary>
	/// Polls the configured server on its own thread: players first, then host name and map, then a
	/// sleep of the delay. Settings are read from Config on every round, so an edit takes effect on
	/// the next one.
	/// </summary>
	public class CSProtocol : java.lang.Thread {
		CSInfo parent = null;
		Notification notify = null;
		
		private readonly sbyte[] queryPlayers = new sbyte[5] {-1, -1, -1, -1, 85};
		private readonly sbyte[] queryChallenge = new sbyte[5] {-1, -1, -1, -1, 87};
		private readonly sbyte[] queryInfo = new sbyte[24] {-1, -1, -1, -1, 84, 83, 111, 117,
															114, 99, 101, 32, 69, 110, 103,
															105, 110, 101, 32, 81, 117, 101,
															114, 121};

		bool protocolErrorShowed = false;

		//Constructor
		public CSProtocol(CSInfo parent) {
			this.parent = parent;
			notify = new Notification(parent);
		}

		//Thread running
		public override void run() {
			for (;;) {
				// A ThreadAbortException is raised again when its empty catch block ends, so an
				// abort still leaves the loop; an interrupt only cuts one sleep short.
				try {
					parsePlayers();
					parseInfo();
					java.lang.Thread.sleep(Config.getDelayMs());
				} catch (System.Threading.ThreadAbortException) {
				} catch (java.lang.InterruptedException) {
				} catch (Exception e) {
					// Every failed round marks the status bar, but the exception text is shown
					// only for the first failure of this object.
					parent.setStatusbarError();
					if(!protocolErrorShowed) {
						parent.setProtocolException(e.ToString());
						protocolErrorShowed = true;
					}					
					// Sleeping here too keeps a failing server asked once per delay rather than in
					// a tight loop.
					java.lang.Thread.sleep(Config.getDelayMs());
				}
			}
		}
		
		//Handle challenge response
		private sbyte[] parseChallenge(sbyte[] query) {
			sbyte[] data = getBytes(query);
			// Reply bytes 5 to 8 are the challenge that the players query must send back.
			sbyte[] bChallenge = new sbyte[4];

			// Get the 4 bytes forming the challenge
			for(int i = 0; i < bChallenge.Length; i++)
				bChallenge[i] = data[i+5];

			return bChallenge;
		}
		
		//Prints the players on the server
		private void parsePlayers() {
			// Ask for the players with the challenge
			sbyte[] bChallenge = parseChallenge(queryChallenge);
			sbyte[] query = new sbyte[queryPlayers.Length + bChallenge.Length];
			queryPlayers.CopyTo(query, 0);
			bChallenge.CopyTo(query, queryPlayers.Length);
			byte[] data = (byte[])(Array)getBytes(query);

			// For each player: index, name, frags and seconds online
			int noOfPlayers = data[5];
			// The count is one unsigned byte, 0 to 255.
			String[][] players = new String[noOfPlayers][];
			int index = 6;
			for(int i = 0; i < noOfPlayers; i++) {
				// Each entry is an index byte, a NUL-ended name, a 4-byte int of frags and a
				// 4-byte float of seconds. With "Bob" at index 6: name 7-9, NUL 10, frags 11-14,
				// seconds 15-18, next entry at 19 = 10 + 9.
				int end = index + 1;
				// A short reply is read on into the zero padding of the 2000-byte buffer; reading
				// past that throws, and run() reports it.
				while(data[end] != 0)
					end++;
				String name = System.Text.Encoding.Default.GetString(data, index + 1, end - index - 1);
				int frags = BitConverter.ToInt32(data, end + 1);
				// Seconds are truncated: 3725.9 shows as 01:02:05.
				int online = (int)BitConverter.ToSingle(data, end + 5);
				index = end + 9;

				players[i] = new String[] {""+(i+1), name, ""+frags,
					makeTwoCiffers(online/3600)+":"+makeTwoCiffers(online/60%60)+":"+makeTwoCiffers(online%60)};
			}

			parent.setPlayers(noOfPlayers, players);
			if(Config.getNotifyOn())
				notify.notify(noOfPlayers, players);
		}

		//Prints info about the server
		private void parseInfo() {
			// Get data
			sbyte[] data = getBytes(queryInfo);

			// Convert bytes into big string
			String dataString = System.Text.Encoding.Default.GetString((byte[])(System.Array)data);

			// Move cursor forward to the point where the info is found and get the info
			int	index =  0, end = 0;
			String port = ""+Config.getPort();
			// The host name is the NUL-ended string that starts one byte after the first place the
			// port digits appear.
			index = dataString.IndexOf(port) + port.Length + 1;
			end = dataString.IndexOf('\0', index);
			String host = dataString.Substring(index, end-index);

			// Move cursor forward and get the info
			index = end + 1;
			end = dataString.IndexOf('\0', index);
			String map = dataString.Substring(index, end-index);

			// Send info
			parent.setInfo(host, map);
		}

		// Query the server with specified query
		private sbyte[] getBytes(sbyte[] query) {
			UdpClient	socket = new UdpClient();
			// If no reply comes within 1000 ms, Receive throws a SocketException.
			socket.Client.ReceiveTimeout = 1000;
			socket.Send((byte[])(Array)query, query.Length, Config.getServer(), Config.getPort());
			IPEndPoint	remoteIPEndPoint = new IPEndPoint(IPAddress.Any, Config.getPort());
			sbyte[]		bytes = new sbyte[2000];			

			byte[] received = socket.Receive(ref remoteIPEndPoint);
			// Replies over 2000 bytes are cut; shorter ones leave the rest zero.
			Buffer.BlockCopy(received, 0, bytes, 0, Math.Min(received.Length, bytes.Length));

			return bytes;
		}

		// Handles when there are only one ciffer
		private String makeTwoCiffers(int number) {
			String temp = ""+number;

			// Pads only to two digits: 5 gives 05, but 120 hours stays 120.
			if(temp.Length == 1) {
				temp = "0"+temp;
			}

			return temp;
		}

		//Prints the array bytes as bytes
		private void printBytes(sbyte[] bytes, String str) {
			java.lang.System.@out.print("\nPrint array: "+str+":\n  ");
			for(int i = 0; i < bytes.Length; i++)
				java.lang.System.@out.print(" "+(byte)bytes[i]);
		}
	}
}
