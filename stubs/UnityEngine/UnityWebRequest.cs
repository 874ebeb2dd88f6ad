// Stand-in for the Unity engine's UnityEngine.Networking.UnityWebRequest. There is no network: each
// request goes to the handler that the host plugged in for the start of its address (the game-server
// stand-in); an address with no handler fails as an unreachable host would.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] m_data; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_data = data; } }
    public class DownloadHandler { internal string m_strText; public string text { get { return m_strText; } } }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : YieldInstruction { }

    public class UnityWebRequest
    {
        static readonly Dictionary<string, Func<string, string, string>> s_handlers = new Dictionary<string, Func<string, string, string>>();

        /// <summary>Stand-in only: answers requests whose url starts with address: handler(path, body) gives the body.</summary>
        public static void Plug(string address, Func<string, string, string> handler) { s_handlers[address.TrimEnd('/')] = handler; }

        readonly string m_strUrl;

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get { return error != null; } }
        public bool isHttpError { get { return false; } }

        public UnityWebRequest(string url, string method) { m_strUrl = url; }

        /// <summary>There is no transport: headers go nowhere.</summary>
        public void SetRequestHeader(string name, string value) { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string body = Encoding.UTF8.GetString(uploadHandler.m_data);
            foreach (KeyValuePair<string, Func<string, string, string>> pair in s_handlers)
            {
                if (!m_strUrl.StartsWith(pair.Key + "/")) continue;
                downloadHandler.m_strText = pair.Value(m_strUrl.Substring(pair.Key.Length + 1), body);
                return new UnityWebRequestAsyncOperation();
            }
            error = "Cannot connect to destination host";
            return new UnityWebRequestAsyncOperation();
        }
    }
}
