/*
 * Displays the daily rewards by filling each grid child from the reward manager's list and marking
 * the entry for the player's last claimed day while a pending-claim flag is set. OpenPanel must
 * run before ClosePanel, which uses the cached lobby controller to hide the black background and
 * possibly reopen settings.
 */
using UnityEngine;

public class LobbyScene_DailyRewardPanel : MonoBehaviour
{
    public GameObject m_pDailyRewardGrid;

    private LobbyScene_Controller m_pLobbyScene;

    private bool m_isSettingOpen;

    public void OpenPanel(bool isSettingOpen)
    {
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        m_isSettingOpen = isSettingOpen;

        gameObject.SetActive(true);

        for (int i = 0; i < RewardManager.GetInst().m_lDailyRewardDataList.Count; i++)
        {
            bool isGetReward = false;

            if (PlayerManager.GetInst().m_isGetDailyReward == true && RewardManager.GetInst().m_lDailyRewardDataList[i].m_iDay == PlayerManager.GetInst().m_iLastDailyRewardDay)
            {
                isGetReward = true;
                // Clearing the flag at the first match means only one entry is marked, and later
                // openings mark none.
                PlayerManager.GetInst().m_isGetDailyReward = false;
            }

            // Child i shows list entry i, so the grid needs at least as many children as list
            // entries.
            m_pDailyRewardGrid.transform.GetChild(i).GetComponent<LobbyScene_DailyRewardContent>().Init(RewardManager.GetInst().m_lDailyRewardDataList[i], isGetReward);
        }
    }

    public void ClosePanel()
    {
        m_pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        if (m_isSettingOpen == true)
            m_pLobbyScene.OpenSettingPanel();
    }
}
