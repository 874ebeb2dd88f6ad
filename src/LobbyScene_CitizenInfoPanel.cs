using UnityEngine;

/// <summary>
/// A citizen's info, for the lobby controller's m_pSelectCharacter; its state says where it was
/// opened from, and its close goes back there.
/// </summary>
public class LobbyScene_CitizenInfoPanel : MonoBehaviour
{
    public enum PanelState
    {
        Normal,
        InvasionSelect,
    }

    /// <summary>The explore part of the panel (prepare buffs and their explanation).</summary>
    public GameObject m_pExploreBack;

    private PanelState m_ePanelState;

    public void OpenPanel(PanelState state)
    {
        m_ePanelState = state;
        gameObject.SetActive(true);
        CharacterManager.CharacterOwn character = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pSelectCharacter;
        transform.Find("Name").GetComponent<UILabel>().text = character == null ? string.Empty : character.m_pData.m_strName;

        // One prepare buff slot a buff, on the explore part.
        for (int i = 0; i < BuffManager.GetInst().m_lPrepareBuffList.Count; i++)
            m_pExploreBack.transform.Find("PrepareBuff" + i).GetComponent<LobbyScene_PrepareBuffContent>().Init(BuffManager.GetInst().m_lPrepareBuffList[i], this);
    }

    public PanelState GetPanelState()
    {
        return m_ePanelState;
    }

    public void OnlyClosePanel()
    {
        GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>Opened from the occupation citizens, it goes back to them.</summary>
    public void ClosePanel()
    {
        OnlyClosePanel();
        if (m_ePanelState == PanelState.InvasionSelect)
            GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState.OccuaptionSelect);
    }
}
