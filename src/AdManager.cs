using ChemiJson;
using UnityEngine;

/// <summary>
/// Video ads: plays one through the ad SDK, then asks the server for the reward of its state.
/// </summary>
public class AdManager : MonoBehaviour
{
    public enum State
    {
        VideoRandom,
        PrepareBuff,
        Customize,
    }

    private static AdManager m_Instance = null;

    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("AdManager").AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>data: what the state's reward request needs (a buff id, a character), or null.</summary>
    public void PlayAd(State state, JsonObjectCollection data)
    {
        Ads.AdPlayer.Show(state.ToString(), isWatched =>
        {
            if (isWatched)
                GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pLobbyWebRequest.AdReward(state, data);
        });
    }
}
