// Stand-in for UnityEngine.WWW and UnityEngine.Networking (UnityWebRequest and its download
// handlers). Requests really run: http(s) URLs through HttpClient in the background, local paths
// and file:// URIs read from disk. Either is done at the earliest on the next frame; a coroutine
// waiting on the request resumes once it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
	/// <summary>One GET: http(s), or a local file read (code 200, or an error when missing).</summary>
	internal sealed class Transfer
	{
		/// <summary>
		/// Requests here give up after 15 seconds, whereas a UnityWebRequest has no timeout unless
		/// one is set.
		/// </summary>
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		volatile bool finished;
		readonly int readyFrame = Time.frameCount + 1;
		internal byte[] data;
		internal string error;
		internal long code;

		internal bool done => finished && Time.frameCount >= readyFrame;

		internal Transfer(string url)
		{
			if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
			{
				Task.Run(() => Http(url));
				return;
			}
			try
			{
				data = File.ReadAllBytes(url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
				code = 200;
			}
			catch (Exception) { error = "Cannot connect to destination host"; }
			finished = true;
		}

		async Task Http(string url)
		{
			try
			{
				using (var resp = await http.GetAsync(url))
				{
					data = await resp.Content.ReadAsByteArrayAsync();
					code = (long)resp.StatusCode;
					if (code >= 400) error = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e is TaskCanceledException ? "Request timeout" : "Cannot resolve destination host: " + e.Message; }
			finished = true;
		}
	}

	public class DownloadHandler
	{
		internal byte[] bytes;
		public byte[] data => bytes;
		public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
		internal virtual void Receive(byte[] d) { bytes = d; }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }
	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		/// <summary>
		/// The readable flag is ignored here; in Unity it decides whether the texture's pixels stay
		/// readable from script.
		/// </summary>
		public DownloadHandlerTexture(bool readable) { }
		public Texture2D texture { get; private set; }
		internal override void Receive(byte[] d) { base.Receive(d); texture = new Texture2D(2, 2); texture.LoadImage(d); }
		public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }
	}
	public sealed class DownloadHandlerAudioClip : DownloadHandler
	{
		readonly string url;
		/// <summary>
		/// The audio type is ignored and the body is always read as WAV, unlike Unity, which
		/// decodes by the given type.
		/// </summary>
		public DownloadHandlerAudioClip(string url, AudioType audioType) { this.url = url; }
		public AudioClip audioClip { get; private set; }
		internal override void Receive(byte[] d) { base.Receive(d); audioClip = AudioClip.FromWav(d); audioClip.name = Path.GetFileNameWithoutExtension(url); }
		public static AudioClip GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip; }
	}
	/// <summary>A bundle named after the URL's file.</summary>
	public sealed class DownloadHandlerAssetBundle : DownloadHandler
	{
		readonly string url;
		/// <summary>
		/// The crc is ignored, unlike Unity, which fails the download when a nonzero crc does not
		/// match.
		/// </summary>
		public DownloadHandlerAssetBundle(string url, uint crc) { this.url = url; }
		public AssetBundle assetBundle { get; private set; }
		internal override void Receive(byte[] d)
		{
			base.Receive(d);
			string local = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
			assetBundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(local) };
		}
		public static AssetBundle GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class UnityWebRequest
	{
		Transfer tr;
		bool delivered;
		public UnityWebRequest(string url) { this.url = url; }
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() }; }
		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (tr == null) tr = new Transfer(url);
			return new UnityWebRequestAsyncOperation { check = () => isDone };
		}
		/// <summary>Once done, the download handler receives the body (HTTP error bodies too).</summary>
		public bool isDone
		{
			get
			{
				if (tr == null || !tr.done) return false;
				if (!delivered) { delivered = true; if (tr.data != null) downloadHandler?.Receive(tr.data); }
				return true;
			}
		}
		public string error => isDone ? tr.error : null;
		public long responseCode => isDone ? tr.code : 0;
		/// <summary>Lets go of the download handler and what it received.</summary>
		public void Dispose() { downloadHandler = null; }
	}
}

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly UnityWebRequest req;
		public WWW(string url)
		{
			req = UnityWebRequest.Get(url);
			req.SendWebRequest();
		}
		public bool isDone => req.isDone;
		public override bool keepWaiting => !isDone;
		public byte[] bytes => isDone ? req.downloadHandler.data ?? new byte[0] : new byte[0];
		public string error => req.error;
		public void Dispose() { req.Dispose(); }
	}
}
