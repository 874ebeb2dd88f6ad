// Stand-in for the Unity engine's UnityEngine.Networking.UnityWebRequest. There is no network: each
// request goes to the handler that the host plugged in for the start of its address (the game-server
// stand-in); an address with no handler fails as an unreachable host would.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] m_data; public byte[] data { get { return m_data; } } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_data = data; } }
    public class DownloadHandler { internal string m_strText; public string text { get { return m_strText; } } }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : YieldInstruction
    {
        public UnityWebRequest webRequest { get; internal set; }
        public bool isDone { get { return true; } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly Dictionary<string, Func<string, string, string>> s_handlers = new Dictionary<string, Func<string, string, string>>();

        /// <summary>Stand-in only: answers requests whose url starts with address: handler(path, body) gives the body.</summary>
        public static void Plug(string address, Func<string, string, string> handler) { s_handlers[address.TrimEnd('/')] = handler; }

        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get { return error != null; } }
        public bool isHttpError { get { return false; } }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) { m_headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string body = uploadHandler?.m_data == null ? "" : Encoding.UTF8.GetString(uploadHandler.m_data);
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            foreach (KeyValuePair<string, Func<string, string, string>> pair in s_handlers)
            {
                if (!url.StartsWith(pair.Key + "/") && url != pair.Key) continue;
                downloadHandler.m_strText = pair.Value(url.Substring(pair.Key.Length).TrimStart('/'), body);
                isDone = true;
                return new UnityWebRequestAsyncOperation { webRequest = this };
            }
            error = "Cannot connect to destination host";
            isDone = true;
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        public void Dispose() { }
    }
}
