// Stand-in for the in-app web view plugin: not rebuilt; it shows nothing and prints the page it was given.

using System;
using System.IO;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public class UniWebView : MonoBehaviour
{
    private string m_url;

    public RectTransform ReferenceRectTransform;

    public void SetShowToolbar(bool show, bool animated, bool onTop, bool adjustInset)
    {
    }

    public void Load(string url, bool skipEncoding)
    {
        m_url = url;
        Debug.Log("[webview] Load " + Describe(url));
    }

    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration, Action completionHandler)
    {
        Debug.Log("[webview] Show " + Describe(m_url));
        if (completionHandler != null)
        {
            // Here the handler is called at once, on the same call; the real plugin calls it only
            // when the show transition ends.
            completionHandler();
        }
    }

    private static string Describe(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return "(no page)";
        }
        if (url.StartsWith("file://"))
        {
            string path = url.Substring("file://".Length);
            return url + (File.Exists(path) ? " (exists)" : " (missing)");
        }
        return url + " (online page, not reachable here)";
    }
}

public class UniWebViewHelper
{
    public static string StreamingAssetURLForPath(string path)
    {
        return "file://" + Path.Combine(Application.streamingAssetsPath, path);
    }
}
