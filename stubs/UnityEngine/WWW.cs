// Stand-in for the engine's WWW: a real HTTP GET with HttpClient; `yield return www` waits for it.
using System;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		/// <summary>
		/// Requests here fail with an error after ten seconds; Unity's WWW sets no such timeout.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool finished;
		string body = "";
		string fault;

		public WWW(string url)
		{
			client.GetAsync(url, cancel.Token).ContinueWith(t =>
			{
				try
				{
					HttpResponseMessage r = t.Result;
					body = r.Content.ReadAsStringAsync().Result;
					if (!r.IsSuccessStatusCode) fault = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					fault = e.GetBaseException().Message;
				}
				finished = true;
			});
		}

		public bool isDone { get { return finished; } }
		public string text { get { return finished ? body : ""; } }
		public string error { get { return finished ? fault : null; } }

		public void Dispose() { cancel.Cancel(); }
	}
}
