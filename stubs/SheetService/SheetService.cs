// Stand-in for the spreadsheet web service that StringStore_Google and StringStore_Google_Stages download from.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SheetService
{
	/// <summary>
	/// Answers `?ssid=…&sheet=NAME&pass=…&action=GetData` on 127.0.0.1 with the rows in
	/// `sheetsFolder/NAME.json`, or `"Incorrect Password."` when the password is not its own.
	/// </summary>
	public static class Sheets
	{
		static HttpListener listener;

		/// <summary>Starts the service on a free port and returns its base URL.</summary>
		public static string Start(string sheetsFolder, string password)
		{
			Stop();
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/";
			HttpListener own = new HttpListener();
			own.Prefixes.Add(url);
			own.Start();
			listener = own;
			new Thread(() => Serve(own, sheetsFolder, password)) { IsBackground = true }.Start();
			return url;
		}

		public static void Stop()
		{
			if(listener != null) listener.Close();
			listener = null;
		}

		static void Serve(HttpListener own, string sheetsFolder, string password)
		{
			while(own.IsListening) {
				HttpListenerContext context;
				try { context = own.GetContext(); } catch { return; }
				string file = Path.Combine(sheetsFolder, context.Request.QueryString["sheet"] + ".json");
				string body;
				if(context.Request.QueryString["pass"] != password) body = "\"Incorrect Password.\"";
				else if(File.Exists(file)) body = File.ReadAllText(file);
				else { body = "No such sheet."; context.Response.StatusCode = 404; }
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}
	}
}
