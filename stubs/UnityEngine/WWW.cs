// Stand-in for the Unity engine's WWW and WWWForm: real HTTP. The setting WWW_SERVER (environment variable)
// sends every request to that base address, keeping path and query; without it a request fails as offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddField(string name, string value) { content.Add(new StringContent(value ?? ""), name); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] data) { AddBinaryData(name, data, name, "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string fileName) { AddBinaryData(name, data, fileName, "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string fileName, string mimeType)
		{
			var part = new ByteArrayContent(data ?? new byte[0]);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
			content.Add(part, name, fileName ?? name);
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task task;
		byte[] body = new byte[0];
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		// A coroutine waiting on the request: the answer (or its failure) comes within the frame.
		internal bool WaitDone() { task.Wait(TimeSpan.FromSeconds(25)); return isDone; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form.content) { }
		public WWW(string url, byte[] data) : this(url, new ByteArrayContent(data)) { }
		WWW(string url, HttpContent content)
		{
			this.url = url;
			task = Send(url, content);
		}

		async Task Send(string address, HttpContent content)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (string.IsNullOrEmpty(server)) { error = "Could not resolve host: offline"; return; }
			try
			{
				Uri u = new Uri(address);
				Uri target = new Uri(server.TrimEnd('/') + u.PathAndQuery);
				HttpResponseMessage r = content == null ? await client.GetAsync(target).ConfigureAwait(false)
					: await client.PostAsync(target, content).ConfigureAwait(false);
				body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}

		// Reading a result before it is done waits for it, as the game only reads after yielding.
		public string text { get { task.Wait(); return System.Text.Encoding.UTF8.GetString(body); } }
		public byte[] bytes { get { task.Wait(); return body; } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
	}
}
