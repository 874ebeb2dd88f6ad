/*
 * Hosts the game's modal dialogs. Each Open method switches on the shared dimming backdrop and
 * this host object, then passes the text, state and any JSON data to one child dialog's Show.
 * Child dialogs turn the backdrop off again when they close; UI_ImgOk reaches it through its
 * parent. The starter package sets a flag when it opens, and its OK button hides the package and
 * starts an in-app purchase. The loading overlay is handled apart from the backdrop.
 */
using UnityEngine;
using ChemiJson;

public class UI_FeedbackPanel : MonoBehaviour {

    public UI_Ok m_pOkPanel = null;
    public UI_OkCancel m_pOkCancelPanel = null;
    public UI_ImgOk m_pImgOkPanel = null;
    public UI_ImgOkCanel m_pImgOkCancelPanel = null;
    public UI_BanishOkCancel m_pBanishOkCancelPanel = null;
    public GameObject m_pStaterPackagePanel = null;
    public GameObject m_pLoadingPanel = null;
    public GameObject m_pBlackBack = null;

    /// <summary>
    /// Set by OpenStarterPackage and cleared only by CloseStarerPackage, so StaterPackageOkBtn
    /// leaves it true while the purchase runs.
    /// </summary>
    public bool isStaterPackBuying = false;

    public void OpenOkPanel(string str, UI_Ok.State state)
    {
        m_pBlackBack.SetActive(true);
        // The host is activated too, in case it was left inactive, so the child dialog can be
        // seen.
        this.gameObject.SetActive(true);
        m_pOkPanel.Show(str, state);
    }

    public void OpenOkCancelPanel(string str, UI_OkCancel.State state, bool isImg, JsonObjectCollection jsonData = null)
    {
        m_pBlackBack.SetActive(true);
        this.gameObject.SetActive(true);
        m_pOkCancelPanel.Show(str, state, isImg,jsonData);
    }

    public void OpenImgOkPanel(string str, string warning, string imgName, UI_ImgOk.State state)
    {
        m_pBlackBack.SetActive(true);
        this.gameObject.SetActive(true);
        m_pImgOkPanel.Show(str, warning, imgName, state);
    }

    public void OpenImgOkCancelPanel(string str, string warning, string imgName, UI_ImgOkCanel.State state)
    {
        m_pBlackBack.SetActive(true);
        this.gameObject.SetActive(true);
        m_pImgOkCancelPanel.Show(str, warning, imgName, state);
    }

    public void OpenBanishOkCancelPanel(string str1,string str2, UI_BanishOkCancel.State state, JsonObjectCollection jsonData = null)
    {
        m_pBlackBack.SetActive(true);
        this.gameObject.SetActive(true);
        m_pBanishOkCancelPanel.Show(str1, str2, state, jsonData);
    }

    public void OpenStarterPackage()
    {
        m_pBlackBack.SetActive(true);
        this.gameObject.SetActive(true);
        m_pStaterPackagePanel.SetActive(true);
        isStaterPackBuying = true;
    }

    public void StaterPackageOkBtn()
    {
        m_pBlackBack.SetActive(false);
        m_pStaterPackagePanel.SetActive(false);
       
        // The product name comes from market sale entry 1, and 1 is passed as the second argument.
        InAppManager.Instance.BuyProductID(MarketManager.GetInst().GetMarketSaleData(1).m_strInAppName, 1);
    }

    public void CloseStarerPackage()
    {
        isStaterPackBuying = false;
        m_pBlackBack.SetActive(false);
        m_pStaterPackagePanel.SetActive(false);
    }

    public void OpenLoadingPanel(string str)
    {
        m_pLoadingPanel.gameObject.SetActive(true);
        // The loading object's first child must carry a UILabel; the message is written there.
        m_pLoadingPanel.transform.GetChild(0).GetComponent<UILabel>().text = str;
    }

    public void CloseLoadingPanel()
    {
        // Only the overlay is hidden; the backdrop and host keep their state.
        m_pLoadingPanel.gameObject.SetActive(false);
    }
}
