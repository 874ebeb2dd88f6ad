using UnityEngine;

/// <summary>
/// Map select: the stage icons and thema cards the scene places under it (each with its id), and
/// the challenge reward popup of a thema.
/// </summary>
public class LobbyScene_MapSelectPanel : MonoBehaviour
{
    /// <summary>The star a stage icon shows per two challenge records.</summary>
    public GameObject m_pChallengeStarContent;
    public GameObject m_pChallengeRewardPanel;

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        m_pChallengeRewardPanel.SetActive(false);
        foreach (LobbyScene_MapSelectContent content in GetComponentsInChildren<LobbyScene_MapSelectContent>(true))
            content.InitContent(MapManager.GetInst().GetMapData(content.m_iMapId));
        foreach (LobbyScene_MapThemaContent content in GetComponentsInChildren<LobbyScene_MapThemaContent>(true))
            content.InitContent();
    }

    /// <summary>One row per challenge reward of the thema, against the thema's stars.</summary>
    public void OpenChallengeRewardPanel(int themaId)
    {
        MapManager.ThemaData thema = MapManager.GetInst().GetMapThemaData(themaId);
        m_pChallengeRewardPanel.SetActive(true);
        m_pChallengeRewardPanel.transform.Find("StarCount").GetComponent<UILabel>().text = thema.m_iNowStar.ToString();
        UIGrid grid = m_pChallengeRewardPanel.transform.Find("Grid").GetComponent<UIGrid>();

        for (int i = grid.transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(grid.transform.GetChild(i).gameObject);
        for (int i = 0; i < thema.m_lChallengeRewardData.Count; i++)
        {
            GameObject row = NGUITools.AddChild(grid.gameObject, ResourcesManager.GetInst().GetUIResources("ChallengeRewardContent") as GameObject);
            row.GetComponent<LobbyScene_ChallengeRewardContent>().Init(thema.m_iNowStar, themaId, thema.m_lChallengeRewardData[i]);
        }
        grid.Reposition();
    }

    public void CloseChallengeRewardPanel()
    {
        m_pChallengeRewardPanel.SetActive(false);
    }

    public void ClosePanel()
    {
        GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().CloseMapSelectPanel();
    }
}
