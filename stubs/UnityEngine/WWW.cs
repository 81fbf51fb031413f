// Stand-in for UnityEngine.WWW (Unity 4 API): a real request over .NET's HttpClient (GET, or POST with a body), and file:// reads.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> m_task;
		readonly string m_url;
		MovieTexture m_movie;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			m_url = url;
			m_task = Fetch(url, postData);
		}

		static async Task<byte[]> Fetch(string url, byte[] postData)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile) return await File.ReadAllBytesAsync(uri.LocalPath);
			HttpResponseMessage response = postData == null
				? await s_client.GetAsync(uri)
				: await s_client.PostAsync(uri, new ByteArrayContent(postData));
			if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
			return await response.Content.ReadAsByteArrayAsync();
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }

		public string error
		{
			get
			{
				if (!m_task.IsFaulted) return null;
				Exception e = m_task.Exception.GetBaseException();
				return e.Message;
			}
		}

		public byte[] bytes { get { return isDone && !m_task.IsFaulted ? m_task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public MovieTexture movie { get { return m_movie ?? (m_movie = new MovieTexture { name = System.IO.Path.GetFileNameWithoutExtension(m_url) }); } }

		public void Dispose() { }
	}
}
