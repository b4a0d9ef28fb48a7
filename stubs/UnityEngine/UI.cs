// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and
// networking (UnityEngine.Networking.UnityWebRequest, WWW). UI components keep the values the scripts
// set. Requests do real HTTP with HttpClient (so the standard http_proxy setting applies) and complete
// when sent, so the next frame sees the answer.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        /// <summary>
        /// Does nothing, while Unity resizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ToggleGroup : UIBehaviour { }

    public class Toggle : Selectable
    {
        public bool isOn;

        /// <summary>Stand-in only: a tap; under a ToggleGroup it turns this one on and the others off.</summary>
        public void Click()
        {
            Transform parent = transform.parent;
            if (parent != null && parent.gameObject.FindComponent<ToggleGroup>() != null)
            {
                foreach (Transform sibling in parent.children)
                {
                    Toggle t = sibling.gameObject.FindComponent<Toggle>();
                    if (t != null) t.isOn = t == this;
                }
            }
            else isOn = !isOn;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine
{
    internal static class Http
    {
        internal static (long code, byte[] body, string error) Get(string url, int timeoutSeconds)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 30) })
                using (var response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                    long code = (long)response.StatusCode;
                    string error = response.IsSuccessStatusCode ? null : code + " " + response.ReasonPhrase;
                    return (code, body, error);
                }
            }
            catch (Exception e)
            {
                return (0, new byte[0], "Cannot connect to destination host (" + e.GetBaseException().Message + ")");
            }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly byte[] body;
        public WWW(string url)
        {
            var r = Http.Get(url, 0);
            body = r.body;
            error = r.error;
        }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get; }
        public byte[] bytes { get { return body; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(body); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(body);
                return t;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        public int timeout;
        /// <summary>
        /// Kept but never read by SendWebRequest. In Unity these settings change how a request is
        /// sent.
        /// </summary>
        public bool chunkedTransfer;
        public bool useHttpContinue = true;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var r = Http.Get(url, timeout);
            responseCode = r.code;
            downloadHandler.data = r.body;
            error = r.error;
            isNetworkError = r.code == 0;
            isHttpError = r.code >= 400;
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }
}
