// Engine stand-in (not Unity): WWW, a real HTTP GET (HttpClient, 5 s timeout) started at construction; a coroutine waits on it until done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		volatile bool m_Done;
		string m_Text = "", m_Error;

		public WWW(string url) { Task.Run(() => Fetch(url)); }

		async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage r = await s_Client.GetAsync(url))
				{
					m_Text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (TaskCanceledException) { m_Error = "Request timeout"; }
			catch (Exception e) { m_Error = e.Message; }
			m_Done = true;
		}

		public string text { get { return m_Done ? m_Text : ""; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public override bool keepWaiting { get { return !m_Done; } }
	}
}
