// Stand-in for the web view plugin: keeps and prints the URL it is asked to load and its visibility; loads nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visibility;
	Action<string> callback;

	public void Init(Action<string> cb) { callback = cb; }

	public void LoadURL(string url) {
		this.url = url;
		Console.WriteLine("[WebView] " + url + (visibility ? "" : " (hidden)"));
	}

	public void SetVisibility(bool v) { visibility = v; }
}
