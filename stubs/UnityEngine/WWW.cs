// Stand-in for Unity 4's UnityEngine.WWW (GET requests only).
// Does a real HTTP GET with System.Net.Http in the background; isDone turns true when the answer (or the
// failure) is there, so a coroutine can yield it; error is null on success, else the failure or "<code> <reason>".
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile string m_Error, m_Text = "";
		volatile bool m_Done;

		public WWW(string url)
		{
			_ = Fetch(url);
		}

		async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(url, m_Cancel.Token).ConfigureAwait(false))
				{
					m_Text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			m_Done = true;
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Error; } }
		public string text { get { return m_Text; } }

		public void Dispose() { m_Cancel.Cancel(); }
	}
}
