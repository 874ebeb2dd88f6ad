/*
 * Drives one prepare-buff button on the citizen info panel's explore view. Init stores the buff
 * and the owning panel, sets the button sprite from the buff's resource name and hides the Count,
 * Select and Lock children. It then calls CountUpdate to show the remaining count again. Select
 * shows the buff's name and explanation, then either toggles the selection mark or offers an ad
 * prompt when none are left.
 */
using UnityEngine;
using ChemiJson;

public class LobbyScene_PrepareBuffContent : MonoBehaviour {
    [HideInInspector]
    public LobbyScene_CitizenInfoPanel m_pCitizenInfoPanel;
    [HideInInspector]
    public BuffManager.PrepareBuff m_pPrepareBuff;

	public void Init(BuffManager.PrepareBuff prepareBuff, LobbyScene_CitizenInfoPanel panel)
    {
        m_pPrepareBuff = prepareBuff;
        m_pCitizenInfoPanel = panel;

        GetComponent<UIButton>().normalSprite = m_pPrepareBuff.m_strResName;
        GetComponent<UISprite>().MakePixelPerfect();

        transform.Find("Count").gameObject.SetActive(false);
        transform.Find("Select").gameObject.SetActive(false);
        transform.Find("Lock").gameObject.SetActive(false);

        CountUpdate();
    }

    public void CountUpdate()
    {
        transform.Find("Count").gameObject.SetActive(true);
        transform.Find("Count").GetComponent<UILabel>().text = "X " + m_pPrepareBuff.m_iCount;

        // A count of 0 swaps in the Ad marker, matching the ad prompt that Select opens at zero.
        if (m_pPrepareBuff.m_iCount == 0)
        {
            transform.Find("Ad").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Ad").gameObject.SetActive(false);
        }
    }

    public void Select()
    {
        if (transform.Find("Lock").gameObject.activeSelf == false)
        {
            // The explanation pointer follows this button horizontally at a fixed height of 93.
            m_pCitizenInfoPanel.m_pExploreBack.transform.Find("PrepareBuffExplain/Point").localPosition = new Vector3(transform.localPosition.x, 93, 0);
            m_pCitizenInfoPanel.m_pExploreBack.transform.Find("PrepareBuffExplain/Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("PREPARE_BUFF_NAME_" + m_pPrepareBuff.m_iId);
            m_pCitizenInfoPanel.m_pExploreBack.transform.Find("PrepareBuffExplain/Explain").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("PREPARE_BUFF_EXPLAIN_" + m_pPrepareBuff.m_iId);

            // With buffs left, each tap toggles Select on or off; at zero the buff cannot be
            // selected, and an ok/cancel prompt of state PrepareBuffAd opens with the buff id
            // passed in a JSON parameter.
            if (m_pPrepareBuff.m_iCount != 0)
            {
                if (transform.Find("Select").gameObject.activeSelf == true)
                {
                    transform.Find("Select").gameObject.SetActive(false);
                }
                else
                {
                    transform.Find("Select").gameObject.SetActive(true);
                }
            }
            else
            {
                LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
                JsonObjectCollection param = new JsonObjectCollection();
                param.Add(new JsonNumericValue("id", m_pPrepareBuff.m_iId));
                pLobbyScene.OpenOkCancelPanel(LanguageManager.GetInst().GetText("PREPARE_BUFF_AD", LanguageManager.GetInst().GetText("PREPARE_BUFF_NAME_" + m_pPrepareBuff.m_iId)), UI_OkCancel.State.PrepareBuffAd, true, param);
            }
        }
    }
}
