// Unity engine stand-in: WWW (a real HTTP GET, or a file read for file://).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
namespace UnityEngine
{
	public class WWW : YieldInstruction
	{
		static HttpClient client = new HttpClient();
		Task<byte[]> task;
		CancellationTokenSource cancel = new CancellationTokenSource();

		public WWW(string url)
		{
			task = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(url.Substring(7))) : client.GetByteArrayAsync(url, cancel.Token);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		// UTF-8, with a space as '+', as Unity escapes.
		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
		// Aborts a transfer still running.
		public void Dispose() { cancel.Cancel(); }

		// A poll waits up to one frame of real time for the transfer, as a device's frame would.
		public bool isDone { get { return ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(Time.unscaledDeltaTime)); } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public string text { get { return task.IsCompletedSuccessfully ? Encoding.UTF8.GetString(task.Result) : ""; } }
		// A coroutine that yields this waits while it is not done.
		internal override bool KeepWaiting() { return !isDone; }
	}
}
