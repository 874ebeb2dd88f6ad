/*
 * Shows a guide page's title from the language table and remembers which panel opened it, so
 * ClosePanel can hide the page and reopen that panel.
 */
using UnityEngine;

/// <summary>
/// A guide page; its close returns to the panel it was opened from.
/// </summary>
public class LobbyScene_GuidePanel : MonoBehaviour
{
    public enum PanelState
    {
        GuideList,
        OccupationCitizenList,
        OccupationList,
    }

    private PanelState m_ePanelState;

    public void OpenPanel(GuideManager.GuideData guide, PanelState state)
    {
        m_ePanelState = state;
        gameObject.SetActive(true);
        transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("GUIDE_TITLE_" + guide.m_iId);
    }

    public void ClosePanel()
    {
        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        // GuideList only reactivates the list without rebuilding it; the occupation states reopen
        // through the controller, which also turns the black background back on.
        if (m_ePanelState == PanelState.GuideList)
            pLobbyScene.m_pGuideListPanel.SetActive(true);
        else if (m_ePanelState == PanelState.OccupationCitizenList)
            pLobbyScene.OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState.OccuaptionSelect);
        else if (m_ePanelState == PanelState.OccupationList)
            pLobbyScene.OpenOccupationPanel();
    }
}
