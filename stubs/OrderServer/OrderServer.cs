// Stand-in for the shop's web servers: a small HTTP server on 127.0.0.1 serving the paths the game calls.
// RedeemCode.php and DeleteRedemptionCode.php answer "True" or "False" against a codes file (one code a
// line); NewMonsterUploader.php stores the uploaded files under the folder it is started with and answers
// "Success"; a GET of a stored file returns it; CollectEmail.php appends the address to emails.txt; "/"
// answers 200 for the connectivity probe.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class OrderServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string codesFile, folder;

	public OrderServer(int port, string codesFile, string folder)
	{
		this.codesFile = codesFile;
		this.folder = folder;
		Directory.CreateDirectory(folder);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public void Dispose() { listener.Close(); }

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
			try { Answer(c); } catch (Exception e) { Reply(c, 500, e.Message); }
		}
	}

	static void Reply(HttpListenerContext c, int status, string text) { Reply(c, status, Encoding.UTF8.GetBytes(text)); }
	static void Reply(HttpListenerContext c, int status, byte[] body)
	{
		c.Response.StatusCode = status;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}

	void Answer(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath;
		string page = path.Substring(path.LastIndexOf('/') + 1);
		var fields = new Dictionary<string, string>();
		var files = new List<KeyValuePair<string, byte[]>>();
		if (c.Request.HasEntityBody) ReadForm(c.Request, fields, files);
		lock (this)
		{
			switch (page)
			{
				case "RedeemCode.php":
					Reply(c, 200, Codes().Contains(Field(fields, "code")) ? "True" : "False");
					return;
				case "DeleteRedemptionCode.php":
				{
					List<string> codes = Codes();
					bool found = codes.Remove(Field(fields, "code"));
					File.WriteAllLines(codesFile, codes);
					Reply(c, 200, found ? "True" : "False");
					return;
				}
				case "NewMonsterUploader.php":
				{
					string action = Field(fields, "action");
					string kind = action == "Shirt Upload" ? "Shirts" : action == "Premade Shirt Upload" ? "PremadeShirts" : "Monsters";
					string dir = Path.Combine(folder, kind, Path.GetFileName(Field(fields, "directory")));
					Directory.CreateDirectory(dir);
					foreach (var f in files) File.WriteAllBytes(Path.Combine(dir, Path.GetFileName(f.Key)), f.Value);
					Reply(c, 200, files.Count > 0 ? "Success" : "No file");
					return;
				}
				case "CollectEmail.php":
					File.AppendAllText(Path.Combine(folder, "emails.txt"), c.Request.QueryString["EmailAddress"] + "\n");
					Reply(c, 200, "Success");
					return;
				case "":
					Reply(c, 200, "OK");
					return;
			}
			string[] parts = path.Split('/');
			string stored = parts.Length >= 3 ? Path.Combine(folder, parts[parts.Length - 3], Path.GetFileName(parts[parts.Length - 2]), Path.GetFileName(page)) : "";
			if (File.Exists(stored)) Reply(c, 200, File.ReadAllBytes(stored));
			else Reply(c, 404, "Not Found");
		}
	}

	List<string> Codes() { return File.Exists(codesFile) ? File.ReadAllLines(codesFile).Select(l => l.Trim()).Where(l => l != "").ToList() : new List<string>(); }
	static string Field(Dictionary<string, string> fields, string name) { string v; return fields.TryGetValue(name, out v) ? v : ""; }

	// multipart/form-data: text parts become fields, parts with a file name become files.
	static void ReadForm(HttpListenerRequest r, Dictionary<string, string> fields, List<KeyValuePair<string, byte[]>> files)
	{
		byte[] body;
		using (var ms = new MemoryStream()) { r.InputStream.CopyTo(ms); body = ms.ToArray(); }
		string type = r.ContentType ?? "";
		int b = type.IndexOf("boundary=");
		if (b < 0) return;
		byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(b + 9).Trim('"'));
		int pos = IndexOf(body, boundary, 0);
		while (pos >= 0)
		{
			int start = pos + boundary.Length + 2;
			int next = IndexOf(body, boundary, start);
			if (next < 0) break;
			int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
			string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
			byte[] content = body.Skip(headerEnd + 4).Take(next - 2 - headerEnd - 4).ToArray();
			string name = Param(headers, "name"), file = Param(headers, "filename");
			if (file != null) files.Add(new KeyValuePair<string, byte[]>(file, content));
			else if (name != null) fields[name] = Encoding.UTF8.GetString(content);
			pos = next;
		}
	}

	static string Param(string headers, string key)
	{
		foreach (string p in headers.Split(';', '\n'))
		{
			string t = p.Trim();
			if (t.StartsWith(key + "=")) return t.Substring(key.Length + 1).Trim('"', '\r');
		}
		return null;
	}

	static int IndexOf(byte[] data, byte[] find, int from)
	{
		for (int i = from; i <= data.Length - find.Length; i++)
		{
			int j = 0;
			while (j < find.Length && data[i + j] == find[j]) j++;
			if (j == find.Length) return i;
		}
		return -1;
	}
}
