// Part of a plain stand-in for the Unity engine's API, written for this build: Unity 4's WWW and WWWForm.
// Requests are real HTTP through one static HttpClient, started at construction and run on a background
// task; isDone turns true when the answer (or the failure) is in, and Host's coroutines wait on it.
// The host setting: the environment variable GAME_SERVER (e.g. "http://127.0.0.1:8085"). When it is set, an
// http(s) request to any host other than 127.0.0.1/localhost has its scheme, host and port replaced by
// GAME_SERVER's (path and query kept), so no run calls the fixed addresses that the game's code names. When
// it is not set, such a request fails at once with "couldn't connect to host": nothing ever calls out.
// file:// URLs are read from the disk, as Unity does; other schemes (jar:) fail.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<string> m_FieldNames = new List<string>();
		readonly List<byte[]> m_FormData = new List<byte[]>();
		readonly List<string> m_FileNames = new List<string>();
		readonly List<string> m_Types = new List<string>();
		readonly string m_Boundary;
		/// <summary>
		/// Nothing in this stub ever sets this flag, since it has no AddBinaryData, so the body is
		/// always url-encoded. In Unity, adding binary data switches the form to multipart.
		/// </summary>
		bool m_ContainsFiles;

		public WWWForm()
		{
			const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			char[] b = new char[40];
			System.Random r = new System.Random();
			for (int i = 0; i < b.Length; i++) b[i] = chars[r.Next(chars.Length)];
			m_Boundary = new string(b);
		}

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e)
		{
			m_FieldNames.Add(fieldName);
			m_FileNames.Add(null);
			m_FormData.Add((e ?? Encoding.UTF8).GetBytes(value ?? ""));
			m_Types.Add("text/plain; charset=\"" + (e ?? Encoding.UTF8).WebName + "\"");
		}

		/// <summary>Unity 4: the Content-Type header the form goes out with.</summary>
		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = m_ContainsFiles ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		/// <summary>The body: url-encoded fields, or multipart when binary data was added.</summary>
		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				if (!m_ContainsFiles)
				{
					for (int i = 0; i < m_FieldNames.Count; i++)
					{
						if (i > 0) ms.WriteByte((byte)'&');
						Write(ms, WWW.URLEncode(Encoding.UTF8.GetBytes(m_FieldNames[i] ?? "")));
						ms.WriteByte((byte)'=');
						Write(ms, WWW.URLEncode(m_FormData[i]));
					}
					return ms.ToArray();
				}
				for (int i = 0; i < m_FieldNames.Count; i++)
				{
					WriteText(ms, "--" + m_Boundary + "\r\n");
					string disposition = "Content-Disposition: form-data; name=\"" + m_FieldNames[i] + "\"";
					if (m_FileNames[i] != null) disposition += "; filename=\"" + m_FileNames[i] + "\"";
					WriteText(ms, disposition + "\r\n");
					WriteText(ms, "Content-Type: " + m_Types[i] + "\r\n\r\n");
					Write(ms, m_FormData[i]);
					WriteText(ms, "\r\n");
				}
				WriteText(ms, "--" + m_Boundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
		static void WriteText(MemoryStream ms, string s) { Write(ms, Encoding.UTF8.GetBytes(s)); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false });
		const int MaxRedirects = 10;

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		volatile float m_Progress;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		string m_Text;
		bool m_Disposed;

		public WWW(string url) : this(url, (byte[])null, (Hashtable)null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			m_Url = url;
			List<KeyValuePair<string, string>> h = new List<KeyValuePair<string, string>>();
			if (headers != null)
				foreach (DictionaryEntry e in headers)
					if (e.Key != null) h.Add(new KeyValuePair<string, string>(e.Key.ToString(), e.Value?.ToString() ?? ""));
			Start(postData, h);
		}

		/// <summary>Unity 4: a download through the bundle cache. There is no cache here: it is a plain GET,
		/// and <see cref="assetBundle"/> stays null (no bundle can be read by this stand-in).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
		/// <summary>Null on success, else the HTTP status line ("404 Not Found") or what went wrong.</summary>
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_Done) return "";
				if (m_Text == null) m_Text = Decode(m_Bytes, m_ResponseHeaders);
				return m_Text;
			}
		}
		/// <summary>A new blank texture on each read, as Unity makes a new one: the size read from a PNG or JPEG
		/// header, else Unity's 8x8 "can't decode" image.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Done && m_Error == null)
					Debug.LogError("The asset bundle '" + m_Url + "' can't be loaded: this stand-in reads no asset bundles.");
				return null;
			}
		}

		public void Dispose()
		{
			if (m_Disposed) return;
			m_Disposed = true;
			if (!m_Done) m_Cancel.Cancel();
		}

		// ---- the request ----

		void Start(byte[] postData, List<KeyValuePair<string, string>> headers)
		{
			Uri target;
			string refusal = Route(m_Url, true, out target);
			if (refusal != null) { Finish(refusal, new byte[0], new Dictionary<string, string>()); return; }
			if (target.IsFile)
			{
				string path = target.LocalPath;
				Task.Run(() =>
				{
					try { Finish(null, File.ReadAllBytes(path), new Dictionary<string, string>()); }
					catch (Exception e) { Finish("Couldn't open file " + path + ": " + e.Message, new byte[0], new Dictionary<string, string>()); }
				});
				return;
			}
			CancellationToken token = m_Cancel.Token;
			Task.Run(() => Run(target, postData, headers, token));
		}

		/// <summary>Where a URL goes: null and the target, or the error it fails with at once.</summary>
		static string Route(string url, bool log, out Uri target)
		{
			target = null;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return "malformed URL";
			if (uri.Scheme == Uri.UriSchemeFile) { target = uri; return null; }
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				return "Protocol \"" + uri.Scheme + "\" not supported or disabled in libcurl";
			if (IsLocal(uri.Host)) { target = uri; return null; }
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) return "couldn't connect to host";
			if (!Uri.TryCreate(server, UriKind.Absolute, out Uri gs) || (gs.Scheme != Uri.UriSchemeHttp && gs.Scheme != Uri.UriSchemeHttps))
			{
				if (log) Debug.LogError("GAME_SERVER is not an http(s) address: " + server);
				return "couldn't connect to host";
			}
			UriBuilder b = new UriBuilder(uri) { Scheme = gs.Scheme, Host = gs.Host, Port = gs.Port };
			target = b.Uri;
			return null;
		}

		static bool IsLocal(string host)
		{
			return host == "127.0.0.1" || host == "[::1]" || host == "::1" || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase);
		}

		async Task Run(Uri target, byte[] postData, List<KeyValuePair<string, string>> headers, CancellationToken token)
		{
			try
			{
				HttpMethod method = postData != null ? HttpMethod.Post : HttpMethod.Get;
				byte[] body = postData;
				for (int hop = 0; ; hop++)
				{
					using (HttpRequestMessage request = MakeRequest(method, target, body, headers))
					using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
					{
						int code = (int)response.StatusCode;
						Uri location = response.Headers.Location;
						if (code >= 300 && code < 400 && code != 304 && location != null && hop < MaxRedirects)
						{
							if (!location.IsAbsoluteUri) location = new Uri(target, location);
							string refusal = Route(location.ToString(), false, out Uri next);
							if (refusal != null || next.IsFile) { Finish(refusal ?? "malformed URL", new byte[0], new Dictionary<string, string>()); return; }
							if (code == 303 || ((code == 301 || code == 302) && method == HttpMethod.Post)) { method = HttpMethod.Get; body = null; }
							target = next;
							continue;
						}
						Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
						responseHeaders["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + code + " " + response.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						byte[] data = await ReadBody(response, token).ConfigureAwait(false);
						Finish(code >= 400 ? code + " " + response.ReasonPhrase : null, data, responseHeaders);
						return;
					}
				}
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested) { Finish("aborted", new byte[0], new Dictionary<string, string>()); }
			catch (OperationCanceledException) { Finish("timed out", new byte[0], new Dictionary<string, string>()); }
			catch (HttpRequestException e) when (e.HttpRequestError == HttpRequestError.ConnectionError)
			{
				Finish("couldn't connect to host", new byte[0], new Dictionary<string, string>());
			}
			catch (Exception e) { Finish(e.Message, new byte[0], new Dictionary<string, string>()); }
		}

		static HttpRequestMessage MakeRequest(HttpMethod method, Uri target, byte[] body, List<KeyValuePair<string, string>> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(method, target);
			if (body != null)
			{
				ByteArrayContent content = new ByteArrayContent(body);
				content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				request.Content = content;
			}
			foreach (KeyValuePair<string, string> h in headers)
			{
				if (string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
				if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
				{
					if (request.Content == null) continue;
					request.Content.Headers.Remove("Content-Type");
					request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
					continue;
				}
				if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
				request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			return request;
		}

		async Task<byte[]> ReadBody(HttpResponseMessage response, CancellationToken token)
		{
			long? length = response.Content.Headers.ContentLength;
			using (Stream s = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
			{
				MemoryStream ms = new MemoryStream();
				byte[] buffer = new byte[16384];
				int n;
				while ((n = await s.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
				{
					ms.Write(buffer, 0, n);
					if (length.HasValue && length.Value > 0) m_Progress = Math.Min(0.99f, (float)ms.Length / length.Value);
				}
				return ms.ToArray();
			}
		}

		void Finish(string error, byte[] data, Dictionary<string, string> headers)
		{
			if (m_Done) return;
			m_Error = error;
			m_Bytes = data ?? new byte[0];
			m_ResponseHeaders = headers;
			m_Done = true;
		}

		static string Decode(byte[] data, Dictionary<string, string> headers)
		{
			Encoding enc = Encoding.UTF8;
			if (headers.TryGetValue("CONTENT-TYPE", out string type) && MediaTypeHeaderValue.TryParse(type, out MediaTypeHeaderValue mt) && !string.IsNullOrEmpty(mt.CharSet))
			{
				try { enc = Encoding.GetEncoding(mt.CharSet.Trim('"')); } catch (ArgumentException) { }
			}
			return enc.GetString(data);
		}

		// ---- escaping, as Unity's WWWTranscoder: space as '+', others as lower-case %xx ----

		const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s == "") return "";
			return Encoding.ASCII.GetString(URLEncode((e ?? Encoding.UTF8).GetBytes(s)));
		}
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
			byte[] raw = Encoding.UTF8.GetBytes(s);
			MemoryStream ms = new MemoryStream();
			for (int i = 0; i < raw.Length; i++)
			{
				byte c = raw[i];
				if (c == (byte)'+') ms.WriteByte((byte)' ');
				else if (c == (byte)'%' && i + 2 < raw.Length && Hex(raw[i + 1]) >= 0 && Hex(raw[i + 2]) >= 0)
				{
					ms.WriteByte((byte)(Hex(raw[i + 1]) * 16 + Hex(raw[i + 2])));
					i += 2;
				}
				else ms.WriteByte(c);
			}
			return (e ?? Encoding.UTF8).GetString(ms.ToArray());
		}

		internal static byte[] URLEncode(byte[] input)
		{
			const string hex = "0123456789abcdef";
			MemoryStream ms = new MemoryStream(input.Length * 2);
			foreach (byte b in input)
			{
				if (b == (byte)' ') ms.WriteByte((byte)'+');
				else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0)
				{
					ms.WriteByte((byte)'%');
					ms.WriteByte((byte)hex[b >> 4]);
					ms.WriteByte((byte)hex[b & 15]);
				}
				else ms.WriteByte(b);
			}
			return ms.ToArray();
		}

		static int Hex(byte c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'a' && c <= 'f') return c - 'a' + 10;
			if (c >= 'A' && c <= 'F') return c - 'A' + 10;
			return -1;
		}
	}
}
