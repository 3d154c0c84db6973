// Stand-in for UnityEngine.WWW and UnityEngine.Networking (UnityWebRequest, download and upload
// handlers). Requests really run: http(s) URLs through HttpClient in the background, local paths
// and file:// URIs read from disk and finished at the next frame. A coroutine waiting on them
// resumes once they are done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
	/// <summary>One transfer: GET/POST/... over http(s), or a local file read (code 200, or an error
	/// when missing).</summary>
	internal sealed class Transfer
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		volatile bool finished;
		int readyFrame;
		internal byte[] data;
		internal string error;
		internal long code;
		internal bool networkError;
		internal readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

		internal bool done => finished && Time.frameCount >= readyFrame;

		internal Transfer(string url, string method, byte[] body, Dictionary<string, string> headers, int timeout)
		{
			readyFrame = Time.frameCount + 1;
			if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
			{
				Task.Run(() => Http(url, method, body, headers, timeout));
				return;
			}
			try
			{
				string path = url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
				data = File.ReadAllBytes(path);
				code = 200;
			}
			catch (Exception) { error = "Cannot connect to destination host"; networkError = true; }
			finished = true;
		}

		async Task Http(string url, string method, byte[] body, Dictionary<string, string> headers, int timeout)
		{
			try
			{
				var req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
				string type = null;
				foreach (var h in headers)
					if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) type = h.Value;
					else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				if (body != null)
				{
					req.Content = new ByteArrayContent(body);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", type ?? "application/x-www-form-urlencoded");
				}
				var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromSeconds(15));
				using (var resp = await http.SendAsync(req, cts.Token))
				{
					data = await resp.Content.ReadAsByteArrayAsync();
					code = (long)resp.StatusCode;
					foreach (var h in resp.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
					if (code >= 400) error = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e is TaskCanceledException ? "Request timeout" : "Cannot resolve destination host: " + e.Message; networkError = true; }
			finished = true;
		}
	}

	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes;
		public byte[] data => bytes;
		public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
		public bool isDone { get; internal set; }
		internal virtual void Receive(byte[] d) { bytes = d; isDone = true; }
		public void Dispose() { }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }
	public sealed class DownloadHandlerFile : DownloadHandler
	{
		readonly string path;
		public DownloadHandlerFile(string path) { this.path = path; }
		public bool removeFileOnAbort { get; set; }
		internal override void Receive(byte[] d) { Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))); File.WriteAllBytes(path, d); base.Receive(d); }
	}
	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		public DownloadHandlerTexture() { }
		public DownloadHandlerTexture(bool readable) { }
		public Texture2D texture { get; private set; }
		internal override void Receive(byte[] d) { base.Receive(d); texture = new Texture2D(2, 2); texture.LoadImage(d); }
		public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }
	}
	public sealed class DownloadHandlerAudioClip : DownloadHandler
	{
		readonly string url;
		public DownloadHandlerAudioClip(string url, AudioType audioType) { this.url = url; }
		public AudioClip audioClip { get; private set; }
		internal override void Receive(byte[] d) { base.Receive(d); audioClip = AudioClip.FromWav(d); audioClip.name = Path.GetFileNameWithoutExtension(url); }
		public static AudioClip GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip; }
	}
	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		readonly string url;
		public DownloadHandlerAssetBundle(string url, uint crc) { this.url = url; }
		public AssetBundle assetBundle { get; private set; }
		internal override void Receive(byte[] d)
		{
			base.Receive(d);
			string local = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
			assetBundle = File.Exists(local) || Directory.Exists(local) ? AssetBundle.LoadFromFile(local) : AssetBundle.Make(null, Path.GetFileNameWithoutExtension(local));
		}
		public static AssetBundle GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle; }
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] payload;
		public byte[] data => payload;
		public string contentType { get; set; }
		public void Dispose() { }
	}
	public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbHEAD = "HEAD";
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		Transfer tr;
		bool delivered;

		public UnityWebRequest() : this(null) { }
		public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
		public static UnityWebRequest Post(string uri, string postData)
		{
			var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
			r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
			return r;
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;
		public bool chunkedTransfer { get; set; }
		public void SetRequestHeader(string name, string value) { headers[name] = value; }
		public string GetResponseHeader(string name) { return tr != null && tr.done && tr.responseHeaders.TryGetValue(name, out var v) ? v : null; }
		public Dictionary<string, string> GetResponseHeaders() { return tr != null && tr.done ? tr.responseHeaders : null; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (tr == null)
			{
				byte[] body = uploadHandler?.data;
				if (uploadHandler?.contentType != null) headers["Content-Type"] = uploadHandler.contentType;
				tr = new Transfer(url, method, body, headers, timeout);
			}
			return new UnityWebRequestAsyncOperation { webRequest = this, check = () => isDone };
		}
		public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
		public void Abort() { }
		public void Dispose() { }

		public bool isDone
		{
			get
			{
				if (tr == null || !tr.done) return false;
				if (!delivered) { delivered = true; if (tr.data != null && tr.code > 0) downloadHandler?.Receive(tr.data); }
				return true;
			}
		}
		public string error => isDone ? tr.error : null;
		public bool isNetworkError => isDone && tr.networkError;
		public bool isHttpError => isDone && tr.code >= 400;
		public Result result => !isDone ? Result.InProgress : tr.networkError ? Result.ConnectionError : tr.code >= 400 ? Result.ProtocolError : Result.Success;
		public long responseCode => isDone ? tr.code : 0;
		public float downloadProgress => isDone ? 1f : 0f;
		public float uploadProgress => isDone ? 1f : 0f;
		public ulong downloadedBytes => isDone && tr.data != null ? (ulong)tr.data.Length : 0;
	}
}

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly UnityWebRequest req;
		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			req = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
			req.SendWebRequest();
		}
		public string url { get; }
		public bool isDone => req.isDone;
		public override bool keepWaiting => !isDone;
		public float progress => isDone ? 1f : 0f;
		public string error => req.error;
		public byte[] bytes => isDone ? req.downloadHandler.data ?? new byte[0] : new byte[0];
		public string text => isDone ? req.downloadHandler.text ?? "" : "";
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AudioClip GetAudioClip() { return AudioClip.FromWav(bytes); }
		public AssetBundle assetBundle => AssetBundle.LoadFromFile(url);
		public Dictionary<string, string> responseHeaders => req.GetResponseHeaders() ?? new Dictionary<string, string>();
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }
	}
}
