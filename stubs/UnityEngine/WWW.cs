// Stand-in for Unity's engine (UnityEngine), not the real library: WWW makes a real HTTP request.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> request;

		public WWW(string url)
		{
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
		/// <summary>
		/// Stays 0 until the request ends, then becomes 1, while Unity's rises as data arrives.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return !isDone ? null : request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "canceled" : null; } }
		public byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}
