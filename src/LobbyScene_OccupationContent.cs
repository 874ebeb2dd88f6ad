/*
 * Draws one node of the invasion occupation map and reacts to taps on it. InitContent stores the
 * occupation id, labels the node with it and picks a sprite by comparing the id with
 * InvasionManager's currently active occupation. Lower ids are cleared, the equal id is open and
 * higher ids are locked, with separate open and lock art for occupations flagged m_isUniq. OnClick
 * records the tapped occupation as InvasionManager's current selection. It then moves to the
 * occupation info panel for the active node or shows a reward preview for a locked one, while taps
 * on cleared nodes only update the selection.
 */
using UnityEngine;

public class LobbyScene_OccupationContent : MonoBehaviour {
    /// <summary>
    /// Label that shows the raw occupation id number.
    /// </summary>
    public UILabel m_pLabel;
    /// <summary>
    /// Set by InitContent and compared with the active occupation id on every tap.
    /// </summary>
    [HideInInspector]
    public int m_iId;

	public void InitContent(int id)
    {
        m_iId = id;

        m_pLabel.text = m_iId.ToString();

        InvasionManager.OccupationData occupation = InvasionManager.GetInst().GetOccupationData(m_iId);

        // Example: with active occupation 5, node 3 shows invasion_map_clear, node 5 shows the
        // open art and node 7 shows the lock art.
        if (occupation.m_iId < InvasionManager.GetInst().GetNowActiveOccupation())
        {
            GetComponent<UISprite>().spriteName = "invasion_map_clear";
        }
        else if (occupation.m_iId == InvasionManager.GetInst().GetNowActiveOccupation())
        {
            if (occupation.m_isUniq == false)
            {
                GetComponent<UISprite>().spriteName = "invasion_map_open";
            }
            else
            {
                GetComponent<UISprite>().spriteName = "invasion_maph_open";
            }
        }
        else
        {
            if (occupation.m_isUniq == false)
            {
                GetComponent<UISprite>().spriteName = "invasion_map_lock";
            }
            else
            {
                GetComponent<UISprite>().spriteName = "invasion_maph_lock";
            }
        }
    }

    public void OnClick()
    {
        // The selection is stored on every tap, including cleared nodes that do nothing else, and
        // the reward preview below reads it back through m_pNowSelectOccupation.
        InvasionManager.GetInst().m_pNowSelectOccupation = InvasionManager.GetInst().GetOccupationData(m_iId);

        if (m_iId == InvasionManager.GetInst().GetNowActiveOccupation())
        {
            // Active node: the map panel is closed before the occupation info panel opens.
            LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
            pLobbyScene.CloseOccupationPanel();
            pLobbyScene.OpenOccupationInfoPanel();
        }
        else if(m_iId > InvasionManager.GetInst().GetNowActiveOccupation())
        {
            LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
            // Locked node: the reward popup and the feedback panel's black backdrop are shown
            // together over the map.
            GameObject pInvasionRewardBack = pLobbyScene.m_pOccupationSelectPanel.GetComponent<LobbyScene_OccupationPanel>().m_pInvasionRewardBack;

            pInvasionRewardBack.SetActive(true);
            pLobbyScene.m_pFeedBackPanel.m_pBlackBack.SetActive(true);

            pInvasionRewardBack.transform.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_NAME_" + m_iId) + " " + LanguageManager.GetInst().GetText("INVASION_REWARD");
            // Each child of Rewards is a fixed slot. Every slot is hidden first, and only slots
            // whose index is below the number of reward rows are shown and refilled; e.g. 4 slots
            // and 2 rows show slots 0 and 1 and hide 2 and 3.
            for (int i = 0; i < pInvasionRewardBack.transform.Find("Rewards").childCount; i++)
            {
                pInvasionRewardBack.transform.Find("Rewards").GetChild(i).gameObject.SetActive(false);

                if (i < InvasionManager.GetInst().m_pNowSelectOccupation.m_aRewards.GetLength(0))
                {
                    pInvasionRewardBack.transform.Find("Rewards").GetChild(i).gameObject.SetActive(true);

                    // Each reward row holds three ints: a REWARD_GATE_KEEPER type, a reference id
                    // and an amount.
                    int iType = InvasionManager.GetInst().m_pNowSelectOccupation.m_aRewards[i, 0];
                    int iRefId = InvasionManager.GetInst().m_pNowSelectOccupation.m_aRewards[i, 1];
                    int iRef = InvasionManager.GetInst().m_pNowSelectOccupation.m_aRewards[i, 2];

                    // Gold and emerald show their currency icon with "X " and the amount; boxes
                    // show an icon and localized name chosen by box kind, and their amount is not
                    // displayed.
                    if (iType == (int)Reward.REWARD_GATE_KEEPER.GOLD)
                    {
                        pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
                        pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = "X " + iRef;
                    }
                    else if (iType == (int)Reward.REWARD_GATE_KEEPER.EMERALD)
                    {
                        pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_ruby";
                        pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = "X " + iRef;
                    }
                    else if (iType == (int)Reward.REWARD_GATE_KEEPER.BOX)
                    {
                        if (iRefId == (int)GachaBox.RewardType.AD)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_adbox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else if (iRefId == (int)GachaBox.RewardType.CITIZENBOX)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_citizenbox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else if (iRefId == (int)GachaBox.RewardType.NAMED_CITIZENBOX)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_namedcitizenbox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else if (iRefId == (int)GachaBox.RewardType.RANDOMBOX)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_randombox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else if (iRefId == (int)GachaBox.RewardType.EQUIPMENTBOX)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_equipmentbox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else if (iRefId == (int)GachaBox.RewardType.MUBOX)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_mubox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else if (iRefId == (int)GachaBox.RewardType.MATERIAL_BASIC || iRefId == (int)GachaBox.RewardType.MATERIAL_COTTON || iRefId == (int)GachaBox.RewardType.MATERIAL_LEATHER || iRefId == (int)GachaBox.RewardType.MATERIAL_STEAL)
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_materialbox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
                        }
                        else
                        {
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_randombox";
                            pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("RANDOM_BOX");
                        }
                    }

                    // Runs for every visible slot, resizing the icon to the native size of
                    // whichever sprite was just assigned.
                    pInvasionRewardBack.transform.Find("Rewards").GetChild(i).Find("Sprite").GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }
    }
}
