using UnityEngine;

/// <summary>
/// A shelter room's panel; its state says which part of the room it was opened for.
/// </summary>
public class LobbyScene_RoomPanel : MonoBehaviour
{
    public enum PanelState
    {
        Create,
        Live,
        Product,
        Gate,
        Cure,
    }

    private PanelState m_ePanelState;

    public void OpenPanel(PanelState state)
    {
        m_ePanelState = state;
        gameObject.SetActive(true);
    }

    public PanelState GetPanelState()
    {
        return m_ePanelState;
    }

    public void ClosePanel()
    {
        GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
    }
}
