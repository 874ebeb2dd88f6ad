using ChemiJson;
using UnityEngine;

/// <summary>
/// The play scene's controller, as far as the lobby's panels reach it: its popups.
/// </summary>
public class PlayScene_Controller : MonoBehaviour
{
    public UI_FeedbackPanel m_pFeedBackPanel;

    public void OpenOkCancelPanel(string str, UI_OkCancel.State state, bool isImg, JsonObjectCollection jsonData = null)
    {
        m_pFeedBackPanel.OpenOkCancelPanel(str, state, isImg, jsonData);
    }
}
