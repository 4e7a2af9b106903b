// Replacement for the app maker's server: an HTTP proxy on 127.0.0.1 that answers the app's
// queries from the JSON files of a data folder, records device registrations and serves the
// folder's other files (images). HTTPS comes through CONNECT, with a self-signed certificate.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Backend
{
	public class Server
	{
		private string dataDir;
		private TcpListener listener;
		private X509Certificate2 certificate;

		public Server(string dataDir)
		{
			this.dataDir = Path.GetFullPath(dataDir);
			using (RSA key = RSA.Create(2048))
			{
				var request = new CertificateRequest("CN=www.appbackend.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var names = new SubjectAlternativeNameBuilder();
				names.AddDnsName("www.appbackend.example");
				names.AddDnsName("www.appmaker.example");
				request.CertificateExtensions.Add(names.Build());
				certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			}
		}

		public readonly List<NameValueCollection> Registrations = new List<NameValueCollection>();

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public string CertificatePem
		{
			get { return certificate.ExportCertificatePem(); }
		}

		/// <summary>
		/// Listens on 127.0.0.1:port (0 takes a free port), each connection on its own thread.
		/// </summary>
		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					TcpClient client;
					try
					{
						client = listener.AcceptTcpClient();
					}
					catch (SocketException)
					{
						return;
					}
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					Stream stream = client.GetStream();
					string[] request = ReadHead(stream).Split(' ');
					var site = new Uri("http://www.appbackend.example");
					if (request[0] == "CONNECT")
					{
						site = new Uri("https://" + request[1].Split(':')[0]);
						Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
						var ssl = new SslStream(stream);
						ssl.AuthenticateAsServer(certificate);
						stream = ssl;
						request = ReadHead(stream).Split(' ');
					}
					Respond(stream, new Uri(site, request[1]));
				}
				catch (Exception e)
				{
					Console.WriteLine("connection: " + e.Message);
				}
			}
		}

		private static string ReadHead(Stream stream)
		{
			var head = new StringBuilder();
			int b;
			while (!head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0)
			{
				head.Append((char)b);
			}
			return head.ToString();
		}

		private static void Write(Stream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		private void Respond(Stream stream, Uri uri)
		{
			NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
			Console.WriteLine("GET " + uri);
			string type = "application/json; charset=utf-8";
			byte[] body;
			switch (uri.AbsolutePath)
			{
				case "/queries/companyinfo_select_utf8.php":
					body = Select("companyinfo.json", row => Is(row, "AppId", query["AppId"]));
					break;
				case "/queries/tabs_select_utf8.php":
					body = Select("tabs.json", row => Is(row, "AppId", query["AppId"]));
					break;
				case "/queries/messages_select_utf8.php":
					body = Select("messages.json", row => Is(row, "AppId", query["AppId"]) && Is(row, "TabId", query["TabId"])
						&& (long)row["ModifiedDate"] > long.Parse(query["LastUpdate"]));
					break;
				case "/manager/registerDevice.php":
					lock (Registrations)
					{
						Registrations.Add(query);
					}
					Console.WriteLine("registerDevice: " + string.Join(" ", query.AllKeys.Select(k => k + "=" + query[k])));
					body = Encoding.UTF8.GetBytes("OK");
					type = "text/plain";
					break;
				default:
					string file = Path.GetFullPath(Path.Combine(dataDir, uri.AbsolutePath.TrimStart('/')));
					if (!file.StartsWith(dataDir + Path.DirectorySeparatorChar) || !File.Exists(file))
					{
						Write(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
						return;
					}
					body = File.ReadAllBytes(file);
					type = "application/octet-stream";
					break;
			}
			Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(body, 0, body.Length);
		}

		private static bool Is(JToken row, string field, string value)
		{
			return (string)row[field] == value;
		}

		private byte[] Select(string file, Func<JToken, bool> filter)
		{
			JArray rows = JArray.Parse(File.ReadAllText(Path.Combine(dataDir, file)));
			return Encoding.UTF8.GetBytes(new JArray(rows.Where(filter)).ToString());
		}

		/// <summary>
		/// Backend PORT DATADIR CERTFILE: serves until it is stopped.
		/// </summary>
		public static void Main(string[] args)
		{
			var server = new Server(args[1]);
			server.Start(int.Parse(args[0]));
			File.WriteAllText(args[2], server.CertificatePem);
			Console.WriteLine("Serving " + server.dataDir + " as a proxy on 127.0.0.1:" + server.Port + "; certificate in " + args[2]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
