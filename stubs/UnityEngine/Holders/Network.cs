// Stand-in of Unity's WWW, WWWForm and Ping doing real network work in the background, for running the scripts off-engine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (var h in headers)
				{
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value ?? "") && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value ?? "");
				}
			Task.Run(() => Fetch(request));
		}

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone => done;
		public string error => done ? failure : null;
		public byte[] bytes => done ? body : new byte[0];
		/// <summary>
		/// Always decodes as UTF-8, ignoring any charset the response declares.
		/// </summary>
		public string text => Encoding.UTF8.GetString(bytes);
		public override bool keepWaiting => !done;

		public void Dispose() => cancel.Cancel();
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}

		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public byte[] data => Encoding.UTF8.GetBytes(fields.ToString());

		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
	}

	public class Ping
	{
		volatile bool done;
		int ms = -1;

		public Ping(string address)
		{
			Task.Run(async () =>
			{
				try
				{
					using (var icmp = new System.Net.NetworkInformation.Ping())
					{
						var reply = await icmp.SendPingAsync(address, 3000);
						if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) ms = (int)reply.RoundtripTime;
					}
				}
				catch (Exception) { }
				done = true;
			});
		}

		public bool isDone => done;
		public int time => done ? ms : -1;

		/// <summary>
		/// Does nothing; the background ping keeps running until it gets a reply or times out after
		/// 3000 ms.
		/// </summary>
		public void DestroyPing() { }
	}
}
