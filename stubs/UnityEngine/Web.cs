// Stand-in for the Unity engine's web requests (UnityEngine.WWW, UnityEngine.Networking.UnityWebRequest): real http(s) and
// file requests on a background task; env UNITY_HOST_MAP ("host=http://127.0.0.1:PORT[,...]") sends a host's requests elsewhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	/// <summary>
	/// Stub versions of WWW and UnityWebRequest that do their fetch for real on a thread-pool task.
	/// File URIs are read from disk, and other hosts are first rerouted by MapHost. isDone polls
	/// that task, and error and text are filled in when it ends.
	/// </summary>
	public class WWW
	{
		readonly Task task;
		byte[] data = new byte[0];
		string failure;
		Texture2D tex;

		public WWW(string url)
		{
			task = Task.Run(async () =>
			{
				try
				{
					Uri uri = new Uri(UnityWebRequest.MapHost(url));
					if (uri.IsFile)
						data = File.ReadAllBytes(uri.LocalPath);
					else
					{
						using (HttpResponseMessage response = await UnityWebRequest.client.GetAsync(uri))
						{
							data = await response.Content.ReadAsByteArrayAsync();
							if (!response.IsSuccessStatusCode)
								failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
			});
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return failure; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

		public Texture2D texture
		{
			get
			{
				// This stub keeps one texture per request, unlike Unity, where each read of
				// texture allocates a new Texture2D.
				if (tex == null)
				{
					tex = new Texture2D(2, 2);
					tex.LoadImage(data);
				}
				return tex;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		internal static readonly HttpClient client = new HttpClient();

		// The address a request really goes to: a host named in UNITY_HOST_MAP goes to its mapped address, same path and query.
		internal static string MapHost(string url)
		{
			Uri uri = new Uri(url);
			foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(','))
			{
				int eq = entry.IndexOf('=');
				if (eq > 0 && !uri.IsFile && string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
					return entry.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
			}
			return url;
		}

		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		byte[] upload;
		Task task;

		public string url { get; set; }
		public string method { get; set; }
		public bool isNetworkError { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task != null && task.IsCompleted; } }

		public static UnityWebRequest Put(string uri, byte[] bodyData)
		{
			return new UnityWebRequest { url = uri, method = "PUT", upload = bodyData };
		}

		public void SetRequestHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public UnityWebRequestAsyncOperation Send()
		{
			task = Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), MapHost(url));
					request.Content = new ByteArrayContent(upload ?? new byte[0]);
					foreach (KeyValuePair<string, string> h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						if (!response.IsSuccessStatusCode)
							error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					isNetworkError = true;
					error = e.Message;
				}
			});
			return new UnityWebRequestAsyncOperation(this);
		}

		/// <summary>
		/// Dispose frees nothing in this stub, unlike Unity, where it releases the request's native
		/// resources.
		/// </summary>
		public void Dispose()
		{
		}
	}

	// What Send returns: a coroutine yielding it waits until the request is done.
	public class UnityWebRequestAsyncOperation
	{
		public UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
		}

		public UnityWebRequest webRequest { get; private set; }
		public bool isDone { get { return webRequest.isDone; } }
	}
}
