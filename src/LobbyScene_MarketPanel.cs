using UnityEngine;

/// <summary>
/// The shop: one card per sale entry still on sale.
/// </summary>
public class LobbyScene_MarketPanel : MonoBehaviour
{
    public UIGrid m_pMarketGrid;

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        RefreshPanel();
    }

    /// <summary>Rebuilds the cards; a timed entry past its end is left out.</summary>
    public void RefreshPanel()
    {
        for (int i = m_pMarketGrid.transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(m_pMarketGrid.transform.GetChild(i).gameObject);

        foreach (MarketManager.MarketSaleData sale in MarketManager.GetInst().m_lMarketSaleDataList)
        {
            if (sale.m_iProductType == 1 && sale.m_iProductTypeValue1 != 0 && sale.m_iProductTypeValue1 < SubUtill.GetServerTime())
                continue;
            GameObject card = NGUITools.AddChild(m_pMarketGrid.gameObject, ResourcesManager.GetInst().GetUIResources("MarketNormalContent") as GameObject);
            card.GetComponent<LobbyScene_MarketNormalContent>().Init(sale, this);
        }
        m_pMarketGrid.Reposition();
    }

    /// <summary>An in-app product: bought through the store.</summary>
    public void BuyProduct(MarketManager.MarketSaleData sale)
    {
        InAppManager.Instance.BuyProductID(sale.m_strInAppName, 1);
    }

    /// <summary>The feedback popup naming the product, with text under it, in the lobby or the play scene.</summary>
    public void OpenBuyFeedBackPanel(MarketManager.MarketSaleData sale, string text)
    {
        GameObject pSceneController = GameObject.Find("SceneController");
        LobbyScene_Controller pLobbyScene = pSceneController.GetComponent<LobbyScene_Controller>();
        UI_FeedbackPanel pFeedBackPanel = pLobbyScene != null
            ? pLobbyScene.m_pFeedBackPanel : pSceneController.GetComponent<PlayScene_Controller>().m_pFeedBackPanel;
        pFeedBackPanel.OpenImgOkPanel(
            LanguageManager.GetInst().GetText("MARKET_PRODUCT_" + sale.m_iId), text, sale.m_strImgName, UI_ImgOk.State.Normal);
    }

    public void ClosePanel()
    {
        GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
    }
}
