// Stand-in for Unity's WWW: real HTTP through HttpClient (GET, and POST with a body and headers)
// and file:// URLs read from disk. The transfer runs on a task that EngineHost tracks, so the next
// frame waits for it and the reply lands on the frame loop. A coroutine can yield on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };

		readonly Task transfer;
		readonly CancellationTokenSource cancel = new CancellationTokenSource ();
		byte [] data;
		string failure;
		Texture2D loadedTexture;

		/// <summary>GET (or read a file:// URL).</summary>
		public WWW (string url) : this (url, null, null) { }

		/// <summary>POST of postData (GET when it is null).</summary>
		public WWW (string url, byte [] postData) : this (url, postData, null) { }

		/// <summary>POST of postData with the given request headers (GET when it is null).</summary>
		public WWW (string url, byte [] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			transfer = Task.Run (() => Transfer (url, postData, headers));
			EngineHost.Track (transfer);
		}

		public string url { get; private set; }

		public bool isDone { get { return transfer.IsCompleted; } }

		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>Null when the transfer succeeded; else what went wrong (e.g. "404 Not Found").</summary>
		public string error { get { return isDone ? failure : null; } }

		public byte [] bytes { get { return isDone && data != null ? data : new byte [0]; } }

		public string text
		{
			get {
				byte [] b = bytes;
				// UTF-8 without a byte order mark, as Unity hands it over.
				int skip = b.Length >= 3 && b [0] == 0xEF && b [1] == 0xBB && b [2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString (b, skip, b.Length - skip);
			}
		}

		/// <summary>A blank texture of the downloaded image's size (8 x 8 when it is no image).</summary>
		public Texture2D texture
		{
			get {
				if (loadedTexture == null) {
					loadedTexture = new Texture2D (8, 8);
					loadedTexture.LoadImage (bytes);
				}
				return loadedTexture;
			}
		}

		public void Dispose ()
		{
			if (!transfer.IsCompleted) {
				cancel.Cancel ();
			}
		}

		async Task Transfer (string address, byte [] postData, Dictionary<string, string> headers)
		{
			try {
				if (address != null && address.StartsWith ("file://", StringComparison.OrdinalIgnoreCase)) {
					string path = FilePath (address);
					if (!File.Exists (path)) {
						failure = "Couldn't open file " + path;
						return;
					}
					data = File.ReadAllBytes (path);
					return;
				}

				using (HttpRequestMessage request = new HttpRequestMessage (postData != null ? HttpMethod.Post : HttpMethod.Get, address)) {
					if (postData != null) {
						request.Content = new ByteArrayContent (postData);
						request.Content.Headers.ContentType = new MediaTypeHeaderValue ("application/x-www-form-urlencoded");
					}
					if (headers != null) {
						foreach (KeyValuePair<string, string> h in headers) {
							if (request.Content != null && h.Key.StartsWith ("Content-", StringComparison.OrdinalIgnoreCase)) {
								request.Content.Headers.Remove (h.Key);
								request.Content.Headers.TryAddWithoutValidation (h.Key, h.Value);
							} else {
								request.Headers.TryAddWithoutValidation (h.Key, h.Value);
							}
						}
					}

					using (HttpResponseMessage response = await client.SendAsync (request, cancel.Token).ConfigureAwait (false)) {
						data = await response.Content.ReadAsByteArrayAsync ().ConfigureAwait (false);
						if (!response.IsSuccessStatusCode) {
							failure = (int) response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			} catch (OperationCanceledException) {
				failure = cancel.IsCancellationRequested ? "Aborted" : "Request timeout";
			} catch (Exception e) {
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		/// <summary>The local path of a file:// URL ("file:///" + "/abs/path" gives "/abs/path").</summary>
		static string FilePath (string address)
		{
			string path = Uri.UnescapeDataString (address.Substring ("file://".Length));
			if (path.Length > 2 && path [0] == '/' && path [2] == ':') {
				return path.Substring (1);
			}
			while (path.StartsWith ("//")) {
				path = path.Substring (1);
			}
			return path;
		}
	}
}
