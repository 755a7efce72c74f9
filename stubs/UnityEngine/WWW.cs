// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: real HTTP through HttpClient, a GET, or a POST of the
// form (application/x-www-form-urlencoded), started in the constructor; isDone turns true when the answer is in
// (a coroutine that yields a WWW waits for it). The engine's clock is simulated, so isDone first waits (up to
// 10 s real time from the request) for the answer: in simulated time the network answers at once. The setting
// GAME_SERVER (e.g. http://127.0.0.1:8700) sends every http(s) request to that server instead, with the same
// path and query and the host name of the address in the code in the header X-Original-Host. Without GAME_SERVER
// no request leaves: error says so. file:// reads the file.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
		volatile bool done;
		readonly Task task;
		readonly DateTime deadline = DateTime.UtcNow.AddSeconds(10);

		public string text { get; private set; } = "";
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public bool isDone
		{
			get
			{
				TimeSpan left = deadline - DateTime.UtcNow;
				if (!done && left > TimeSpan.Zero) task.Wait(left);
				return done;
			}
		}
		public float progress { get { return done ? 1f : 0f; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) { task = Task.Run(() => Fetch(url, form)); }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					string server = Environment.GetEnvironmentVariable("GAME_SERVER");
					if (string.IsNullOrEmpty(server)) throw new InvalidOperationException("GAME_SERVER is not set, no request is sent to " + uri.Host);
					HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, new Uri(new Uri(server), uri.PathAndQuery));
					req.Headers.Add("X-Original-Host", uri.Host);
					if (form != null)
					{
						req.Content = new ByteArrayContent(form.data);
						req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage res = await client.SendAsync(req))
					{
						bytes = await res.Content.ReadAsByteArrayAsync();
						if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				text = Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			done = true;
		}
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
	}
}
