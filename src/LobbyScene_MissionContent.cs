/*
 * Fills one row of the lobby mission list from a mission record and handles the row's two buttons.
 * Init writes the record's name, place, progress and reward into named child objects, then shows
 * either the close button or the complete button depending on whether progress has reached the
 * target. ChangeMission marks the record as selected and opens a confirmation or shortage popup
 * through the scene controller. OnClickComplete either finishes the mission locally during the
 * tutorial or sends a completion request naming the next mission. Init must run first, because the
 * other two methods read the stored record.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyScene_MissionContent : MonoBehaviour
{
    [HideInInspector]
    public MissionManager.MissionData m_pMissionData = null;

    public void Init(MissionManager.MissionData data)
    {
        m_pMissionData = data;

        transform.Find("MissionName").GetComponent<UILabel>().text = MissionManager.GetInst().GetMissionText(m_pMissionData);
        
        string strQuestName = string.Empty;
        // A quest id of 0 means no place, so the Place label is set to an empty string.
        if (m_pMissionData.m_iQuestId != 0)
        {
            strQuestName = LanguageManager.GetInst().GetText("MAP_" + m_pMissionData.m_iQuestId);
        }
        transform.Find("Place").GetComponent<UILabel>().text = strQuestName;
        

        // The slider gets progress over target as a float ratio, so 3 of 10 gives 0.3.
        this.transform.Find("ProgressBar").Find("Progress").GetComponent<UISlider>().value = (float)m_pMissionData.m_iProgress / (float)m_pMissionData.m_iMissionRef;
        // Progress equal to the target counts as complete, so 10 of 10 shows the COMPLETE text and
        // the complete button.
        if (m_pMissionData.m_iProgress < m_pMissionData.m_iMissionRef)
        {
            this.transform.Find("ProgressBar").Find("Label").GetComponent<UILabel>().text = MissionManager.GetInst().GetMissionProgressText(m_pMissionData);
            this.transform.Find("CloseBtn").gameObject.SetActive(true);
            this.transform.Find("CompleteBtn").gameObject.SetActive(false);
        }
        else
        {
            this.transform.Find("ProgressBar").Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("COMPLETE");
            this.transform.Find("CloseBtn").gameObject.SetActive(false);
            this.transform.Find("CompleteBtn").gameObject.SetActive(true);
        }

        // Only gold rewards are handled here. The same amount is written to the row's reward icon
        // and to the complete button's reward icon.
        switch (m_pMissionData.m_eRewardType)
        {
            case RewardManager.Type.Gold:
                {
                    this.transform.Find("Reward").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
                    this.transform.Find("Reward").Find("Label").GetComponent<UILabel>().text = m_pMissionData.m_iRewardRef.ToString();

                    this.transform.Find("CompleteBtn").transform.Find("Reward").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
                    this.transform.Find("CompleteBtn").transform.Find("Reward").Find("Label").GetComponent<UILabel>().text = m_pMissionData.m_iRewardRef.ToString();
                }
                break;
        }
    }

    public void ChangeMission()
    {
        // The record is stored as the selected mission before any popup opens, even when only the
        // shortage popup is shown.
        MissionManager.GetInst().m_pSelectMissionData = m_pMissionData;

        // The cost is read from the constants on each call, and int.Parse throws if the value is
        // not a whole number.
        int ruby = int.Parse(GlobalManager.GetInst().GetConstValue("MISSION_CHANGE_RUBY"));

        LobbyScene_Controller controller = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        //무료일 때, 루비 갯수 상관 없이 무료 교체 Ok/Cancel띄우기
        if (MissionManager.GetInst().IsFreeChangeMission())
        {
            controller.OpenOkCancelPanel(LanguageManager.GetInst().GetText("MISSION_CHANGE_FREE"),
                    UI_OkCancel.State.MissionChange, true);
        }
        else if (PlayerManager.GetInst().GetRuby() >= ruby)
        {
			controller.OpenOkCancelPanel(LanguageManager.GetInst().GetText("MISSION_CHANGE", ruby.ToString()),
                    UI_OkCancel.State.MissionChange, true);
        }
        else
        {
            controller.OpenOkPanel(LanguageManager.GetInst().GetText("LACK_RUBY"));
        }
        

    }

    public void OnClickComplete()
    {
        // The button does nothing until progress has reached the target.
        if (m_pMissionData.m_iProgress >= m_pMissionData.m_iMissionRef)
        {
            LobbyScene_Controller controller = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

            if (TutorialManager.Instance.isEnable)
            {
                // 튜토리얼 중이면 보상만 주고 그 자리에 튜토리얼용 미션 넣어준다.

                int index = 0;
                // This finds the player's entry with the same id, clears its checked flags and
                // progress, and adds its reward amount to gold.
                for (int i = 0; i < PlayerManager.GetInst().m_pMissionList.Count; ++i)
                {
                    if (PlayerManager.GetInst().m_pMissionList[i].m_iId == m_pMissionData.m_iId)
                    {
                        MissionManager.GetInst().m_pMissionCompleteList.Remove(PlayerManager.GetInst().m_pMissionList[i]);
                        MissionManager.GetInst().m_pMissionProgressList.Remove(PlayerManager.GetInst().m_pMissionList[i]);
                        PlayerManager.GetInst().m_pMissionList[i].m_bCheckedComp = false;
                        PlayerManager.GetInst().m_pMissionList[i].m_bCheckedProg = false;
                        PlayerManager.GetInst().m_pMissionList[i].m_iProgress = 0;
                        PlayerManager.GetInst().SetGold(PlayerManager.GetInst().GetGold() + PlayerManager.GetInst().m_pMissionList[i].m_iRewardRef);

                        index = i;
                        break;
                    }
                }
                // If no entry matches, index stays 0 and the first entry is replaced.
                PlayerManager.GetInst().m_pMissionList.RemoveAt(index);
                // The next tutorial mission, picked from this mission's id, goes into the same
                // slot, so the list order is kept.
                PlayerManager.GetInst().m_pMissionList.Insert(index, TutorialManager.Instance.GetMissionData(TutorialManager.Instance.PickNextMission(m_pMissionData.m_iId).m_iId));

                LobbyScene_MissionPanel panel = controller.m_pMissionPanel.GetComponent<LobbyScene_MissionPanel>();
                // This finds the grid row showing the same mission so the gold effect starts at
                // that row's Reward icon.
                for (int i = 0; i < panel.m_pMissionGrid.transform.childCount; ++i)
                {
                    LobbyScene_MissionContent content = panel.m_pMissionGrid.transform.GetChild(i).GetComponent<LobbyScene_MissionContent>();
                    if (content.m_pMissionData.m_iId == m_pMissionData.m_iId)
                    {
                        // The effect's icon count follows the reward just granted.
                        controller.GettingGoldEffect(content.transform.Find("Reward").transform.position, 0, 360, 50f, 80f, RoomManager.GetInst().GetGoldIconCnt(m_pMissionData.m_iRewardRef));
                        break;
                    }
                }


                // The alarm is refreshed and the panel is closed before the tutorial moves to its
                // next step.
                controller.m_pLobbyAlarm.CompleteMissionCheck();
                controller.CloseMissionPanel();

                TutorialManager.Instance.NextStep();
            }
            else
            {
                // Outside the tutorial nothing changes locally here. The request carries this
                // mission's id and the id of the next mission picked for it.
                controller.m_pLobbyWebRequest.MissionComplete(m_pMissionData.m_iId, MissionManager.GetInst().PickNextMission(m_pMissionData.m_iId).m_iId);
            }
           
        }
    }
}
