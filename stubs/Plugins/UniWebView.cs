// Stand-in for the UniWebView plug-in (an in-app web view): it draws nothing; it keeps its frame, URL,
// headers and shown state, and raises OnPageStarted when a URL is loaded.
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None
}

public class UniWebView : MonoBehaviour
{
    public delegate void PageStartedDelegate(UniWebView webView, string url);
    public event PageStartedDelegate OnPageStarted;

    public Rect Frame { get; set; }

    string url;
    bool isShown;
    readonly Dictionary<string, string> headers = new Dictionary<string, string>();

    public void Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f)
    {
        isShown = true;
    }

    public void Hide()
    {
        isShown = false;
    }

    public void Stop()
    {
    }

    public void SetHeaderField(string key, string value)
    {
        headers[key] = value;
    }

    public void Load(string url)
    {
        this.url = url;
        if (OnPageStarted != null)
            OnPageStarted(this, url);
    }
}
