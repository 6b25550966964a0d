// Stand-in for Unity's engine (UnityEngine), not the real library: WWW makes a real HTTP request.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> request;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			request = Task.Run(async () =>
			{
				using (var response = await client.GetAsync(url))
				{
					response.EnsureSuccessStatusCode();
					return await response.Content.ReadAsByteArrayAsync();
				}
			});
		}
		public bool isDone { get { return request.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return !isDone ? null : request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "canceled" : null; } }
		public byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}
}
