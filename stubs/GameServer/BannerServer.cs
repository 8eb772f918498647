// Stand-in for the game's image host (the fixed banner URL http://images.example/...): a small
// HTTP server on 127.0.0.1 that answers GET requests, proxy-style, with the data's banner images
// (data/banner/<imagepass>.png, matched by the file name of the URL's path).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public static class BannerServer
	{
		private static TcpListener s_listener = null;
		private static int s_requests = 0;

		/// <summary>How many requests the server has taken since the process started.</summary>
		public static int Requests { get { return s_requests; } }

		/// <summary>
		/// Starts the server once per process on a free port and returns its address
		/// (http://127.0.0.1:PORT), the value to put in http_proxy.
		/// </summary>
		public static string Start()
		{
			if (s_listener == null)
			{
				s_listener = new TcpListener(IPAddress.Loopback, 0);
				s_listener.Start();
				Thread thread = new Thread(Serve) { IsBackground = true };
				thread.Start();
			}
			return "http://127.0.0.1:" + ((IPEndPoint)s_listener.LocalEndpoint).Port;
		}

		private static void Serve()
		{
			while (true)
			{
				TcpClient client = s_listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Answer(client));
			}
		}

		/// <summary>
		/// Reads one request ("GET http://host/path/name.png HTTP/1.1" through a proxy, or a plain
		/// path) and sends the image named by the path's last segment, or 404.
		/// </summary>
		private static void Answer(TcpClient client)
		{
			Interlocked.Increment(ref s_requests);
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				byte[] body = null;
				if (request.Length == 3 && request[0] == "GET")
				{
					string name = Path.GetFileName(new Uri(new Uri("http://localhost"), request[1]).AbsolutePath);
					string file = Path.Combine(Server.DataDir(), "banner", name);
					if (name.Length > 0 && File.Exists(file)) body = File.ReadAllBytes(file);
				}
				string head = body != null
					? "HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"
					: "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
				byte[] headBytes = Encoding.ASCII.GetBytes(head);
				stream.Write(headBytes, 0, headBytes.Length);
				if (body != null) stream.Write(body, 0, body.Length);
			}
		}
	}
}
