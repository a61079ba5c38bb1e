// Stand-in for the game engine (UnityEngine): WWW and WWWForm doing real HTTP. A request is made at once and
// waited for, so the reply is there when the WWW is first read or yielded; while the network is unreachable
// (Application.internetReachability) it ends at once with an error and no text.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url) : this(url, null) { }
		/// <summary>GET without a form, POST with one.</summary>
		public WWW(string url, WWWForm form) {
			this.url = url;
			try {
				if (Application.internetReachability == NetworkReachability.NotReachable) throw new HttpRequestException("the network is unreachable");
				HttpResponseMessage reply = form == null ? client.GetAsync(url).Result
					: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = reply.Content.ReadAsStringAsync().Result;
				if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			} catch (Exception e) {
				text = "";
				error = (e.InnerException ?? e).Message;
			}
			isDone = true;
		}

		public void Dispose() { }
	}
}
