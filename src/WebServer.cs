/*
 * Each StartWebRequest packs its path, args and scene type into a RequestData and runs one
 * coroutine on the WebServer object. That object is made on first use and survives scene loads.
 * The coroutine posts the args as UTF-8 JSON, waits for the answer and reads its result field.
 * Zero goes to the SceneController's LobbyWebRequest.OnWebResponse and any other value goes to
 * OnRefused. A network or HTTP error is only logged, so neither handler hears of it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ChemiJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The game server's client: posts a request's args as a JSON object to the server address (the
/// Const table's SERVER_ADDRESS) and hands the answer to the scene's LobbyWebRequest. While a
/// loading request runs, the scene's feedback panel shows its loading popup.
/// </summary>
public class WebServer : MonoBehaviour
{
    public class RequestData
    {
        /// <summary>The scene the request is made from.</summary>
        public enum Type
        {
            Title,
            Lobby,
            Play,
        }

        public string m_strPath;
        public Dictionary<string, object> m_dArgs;
        public Type m_eType;
    }

    private static WebServer m_Instance = null;

    public static WebServer Instance
    {
        get
        {
            // On first access the instance is created with its own GameObject, and Awake then
            // keeps it across scene loads, so later accesses reuse the same object.
            if (m_Instance == null)
            {
                m_Instance = new GameObject("WebServer").AddComponent<WebServer>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void StartWebRequest(string path, Dictionary<string, object> args, bool isLoading, RequestData.Type type)
    {
        RequestData data = new RequestData();
        data.m_strPath = path;
        data.m_dArgs = args;
        data.m_eType = type;
        StartCoroutine(WebRequest(data, isLoading));
    }

    IEnumerator WebRequest(RequestData data, bool isLoading)
    {
        // The search includes inactive children, because the feedback panel may be hidden when a
        // request starts.
        UI_FeedbackPanel feedBackPanel = GameObject.Find("SceneController").GetComponentInChildren<UI_FeedbackPanel>(true);
        if (isLoading)
            feedBackPanel.OpenLoadingPanel(LanguageManager.GetInst().GetText("LOADING"));

        string url = GlobalManager.GetInst().GetConstValue("SERVER_ADDRESS") + "/" + data.m_strPath;
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(System.Text.Json.JsonSerializer.Serialize(data.m_dArgs)));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();

        // The loading popup is closed before the error check so that it also comes down when the
        // request fails.
        if (isLoading)
            feedBackPanel.CloseLoadingPanel();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError("WebServer " + data.m_strPath + " : " + request.error);
            yield break;
        }

        // A body that is not a JSON object fails this cast, and one without a result field throws
        // on the next line. In either case the coroutine ends without calling a handler.
        JsonObjectCollection answer = (JsonObjectCollection)new JsonTextParser().Parse(request.downloadHandler.text);
        int result = int.Parse(answer["result"].GetValue().ToString());

        // The handler is found only after the wait, so it belongs to the scene that is current
        // when the answer arrives.
        LobbyWebRequest handler = GameObject.Find("SceneController").GetComponentInChildren<LobbyWebRequest>();
        if (result != 0)
        {
            Debug.LogError("WebServer " + data.m_strPath + " refused : result " + result);
            handler.OnRefused(data, result);
        }
        else
            handler.OnWebResponse(data, answer);
    }
}
