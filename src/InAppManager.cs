using UnityEngine;

/// <summary>
/// In-app purchases through the store: a refused purchase is shown in an OK popup; a paid one is
/// confirmed with the server, whose answer carries its rewards.
/// </summary>
public class InAppManager : MonoBehaviour
{
    private static InAppManager m_Instance = null;

    public static InAppManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("InAppManager").AddComponent<InAppManager>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void BuyProductID(string productId, int count)
    {
        Billing.Store.Purchase(productId, count, (isPaid, receipt, error) =>
        {
            LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
            if (isPaid)
                pLobbyScene.m_pLobbyWebRequest.InAppPurchase(productId, receipt);
            else
                pLobbyScene.OpenOkPanel(LanguageManager.GetInst().GetText("PURCHASE_FAIL", error));
        });
    }
}
