// Stand-in for a Half-Life 1 (Counter-Strike) game server: a UDP listener on this machine
// answering the challenge ('W'), players ('U') and info ('T' "Source Engine Query") queries
// that CS Info sends, from what its command line gives it:
//   mono hlds.exe [-port PORT] [-name "SERVER NAME"] [-map MAP] [PLAYER:FRAGS:SECONDS ...]
// The players' seconds connected grow while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace HLDS
{
	public class HalfLifeServer
	{
		private UdpClient socket;
		private string name = "Counter-Strike Server";
		private string map = "de_dust2";
		private List<string[]> players = new List<string[]>();
		private DateTime started = DateTime.Now;
		private Dictionary<IPAddress, int> challenges = new Dictionary<IPAddress, int>();
		private Random random = new Random();

		public HalfLifeServer(string[] args)
		{
			int port = 27015;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "-port")
					port = Int32.Parse(args[++i]);
				else if (args[i] == "-name")
					name = args[++i];
				else if (args[i] == "-map")
					map = args[++i];
				else
				{
					// NAME:FRAGS:SECONDS, the name may hold colons
					int seconds = args[i].LastIndexOf(':');
					int frags = args[i].LastIndexOf(':', seconds - 1);
					players.Add(new string[] {args[i].Substring(0, frags),
						args[i].Substring(frags + 1, seconds - frags - 1), args[i].Substring(seconds + 1)});
				}
			}
			// Binds to the loopback address only, so just this machine can query it, unlike a real
			// Half-Life server, which listens on all interfaces unless given an address.
			socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
		}

		public static void Main(string[] args)
		{
			HalfLifeServer server = new HalfLifeServer(args);
			Console.WriteLine("Half-Life server stand-in \"" + server.name + "\" on " + server.socket.Client.LocalEndPoint
				+ ", map " + server.map + ", " + server.players.Count + " player(s)");
			server.serve();
		}

		public void serve()
		{
			for (;;)
			{
				IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
				byte[] reply = answer(socket.Receive(ref client), client.Address);
				if (reply != null)
					socket.Send(reply, reply.Length, client);
			}
		}

		private byte[] answer(byte[] query, IPAddress from)
		{
			if (query.Length < 5 || BitConverter.ToInt32(query, 0) != -1)
				return null;

			MemoryStream stream = new MemoryStream();
			BinaryWriter reply = new BinaryWriter(stream);
			reply.Write(-1);
			if (query[4] == 'W' || (query[4] == 'U' && !(query.Length >= 9 && challenges.ContainsKey(from)
				&& challenges[from] == BitConverter.ToInt32(query, 5))))
			{
				challenges[from] = random.Next();
				reply.Write((byte)'A');
				reply.Write(challenges[from]);
			}
			else if (query[4] == 'U')
			{
				reply.Write((byte)'D');
				reply.Write((byte)players.Count);
				for (int i = 0; i < players.Count; i++)
				{
					reply.Write((byte)(i + 1));
					writeString(reply, players[i][0]);
					reply.Write(Int32.Parse(players[i][1]));
					reply.Write((float)(Int32.Parse(players[i][2]) + (DateTime.Now - started).TotalSeconds));
				}
			}
			else if (query[4] == 'T' && Encoding.ASCII.GetString(query, 5, query.Length - 5).TrimEnd('\0') == "Source Engine Query")
			{
				reply.Write((byte)'m');
				writeString(reply, socket.Client.LocalEndPoint.ToString());
				writeString(reply, name);
				writeString(reply, map);
				writeString(reply, "cstrike");
				writeString(reply, "Counter-Strike");
				reply.Write((byte)players.Count);
				reply.Write((byte)32);
				// The info reply ends here, while a real server goes on with further fields such
				// as server type, operating system and password flag.
				reply.Write((byte)47);
			}
			else
				return null;
			return stream.ToArray();
		}

		private static void writeString(BinaryWriter reply, string text)
		{
			reply.Write(Encoding.UTF8.GetBytes(text));
			reply.Write((byte)0);
		}
	}
}
