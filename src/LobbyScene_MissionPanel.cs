/*
 * Rebuilds the mission list every time the panel opens: it shows itself, destroys all rows under
 * the grid, adds one MissionContent row per entry of PlayerManager's mission list, and lays the
 * grid out again. Closing is left to the lobby controller.
 */
using UnityEngine;

/// <summary>
/// The player's missions: one row per mission, in the player's order.
/// </summary>
public class LobbyScene_MissionPanel : MonoBehaviour
{
    public UIGrid m_pMissionGrid;

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        // Rows are removed from the last child down; DestroyImmediate detaches each one at once,
        // so counting down keeps the remaining indices valid.
        for (int i = m_pMissionGrid.transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(m_pMissionGrid.transform.GetChild(i).gameObject);
        for (int i = 0; i < PlayerManager.GetInst().m_pMissionList.Count; i++)
        {
            GameObject row = NGUITools.AddChild(m_pMissionGrid.gameObject, ResourcesManager.GetInst().GetUIResources("MissionContent") as GameObject);
            row.GetComponent<LobbyScene_MissionContent>().Init(PlayerManager.GetInst().m_pMissionList[i]);
        }
        m_pMissionGrid.Reposition();
    }

    public void ClosePanel()
    {
        GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().CloseMissionPanel();
    }
}
