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

    public void OpenPanel(PanelState state)
    {
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
    }
}
