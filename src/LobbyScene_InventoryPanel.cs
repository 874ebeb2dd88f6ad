/*
 * Opens the inventory on a tab, setting the tab label from the language table; on close it hides
 * itself and reopens the occupation panel it came from, if any.
 */
using UnityEngine;

/// <summary>
/// The inventory, opened on a tab; its close returns to the panel it was opened from.
/// </summary>
public class LobbyScene_InventoryPanel : MonoBehaviour
{
    public enum Type
    {
        All,
        Fuel,
    }

    public enum PanelState
    {
        Normal,
        OccupationCitizenList,
        OccupationList,
    }

    private PanelState m_ePanelState;

    public void OpenPanel(bool isInit, Type type, PanelState state)
    {
        m_ePanelState = state;
        gameObject.SetActive(true);
        transform.Find("Tab").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText(type == Type.Fuel ? "FUEL" : "ITEM");
    }

    public void ClosePanel()
    {
        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        // A Normal open returns to nothing, leaving the black background off; the occupation
        // states reopen through the controller, which turns it back on.
        if (m_ePanelState == PanelState.OccupationCitizenList)
            pLobbyScene.OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState.OccuaptionSelect);
        else if (m_ePanelState == PanelState.OccupationList)
            pLobbyScene.OpenOccupationPanel();
    }
}
