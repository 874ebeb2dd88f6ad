/*
 * Opening clears the reward grid and adds one RewardResultContent row per entry of RewardManager's
 * m_lParseRewardDataList, with its icon and count. Closing hides the lobby's black backdrop and
 * the panel, then calls RewardManager.NewCollectionAdd, then the lobby's step check.
 */
using UnityEngine;

/// <summary>
/// The rewards of RewardManager's last parse, one row each; its close marks what was collected and
/// runs the lobby's step check.
/// </summary>
public class LobbyScene_RewardResultPanel : MonoBehaviour
{
    public enum PanelState
    {
        Normal,
        BossReward,
        InvasionReward,
    }

    public enum BoxType
    {
        Default,
    }

    public UIGrid m_pRewardGrid;

    public void OpenPanel(PanelState state, BoxType boxType)
    {
        gameObject.SetActive(true);

        // Old rows are destroyed from the last child down, so each index stays valid while earlier
        // children remain.
        for (int i = m_pRewardGrid.transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(m_pRewardGrid.transform.GetChild(i).gameObject);

        foreach (RewardManager.RewardData reward in RewardManager.GetInst().m_lParseRewardDataList)
        {
            GameObject row = NGUITools.AddChild(m_pRewardGrid.gameObject, ResourcesManager.GetInst().GetUIResources("RewardResultContent") as GameObject);
            row.transform.Find("Img").GetComponent<UISprite>().spriteName = PublicFunction.GetIconName((int)reward.m_eType, reward.m_iRefId);
            // Character rewards show no count. Every other type shows "x " before m_strRef, so an
            // m_strRef of "100" reads "x 100".
            row.transform.Find("Count").GetComponent<UILabel>().text = reward.m_eType == RewardManager.Type.Character ? string.Empty : "x " + reward.m_strRef;
        }
        m_pRewardGrid.Reposition();
    }

    public void ClosePanel()
    {
        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
        RewardManager.GetInst().NewCollectionAdd();
        pLobbyScene.LobbySceneStepCheck();
    }
}
