/*
 * Runs the lobby scene: it holds its panels, popups and labels, and routes most opens and closes
 * through two helpers that switch the shared black background along with the panel. Start
 * refreshes the collection event button and the mission alarm, then runs the entry step check,
 * which shows the daily reward panel or spawns the ad box. Each frame Update advances
 * MissionManager, and LateUpdate copies gold and ruby into their labels. Panels that list data,
 * such as the thema, guide and occupation panels, are rebuilt here by deleting old children,
 * adding one prefab per row and repositioning the grid.
 */
using System.Collections;
using ChemiJson;
using UnityEngine;

/// <summary>
/// The lobby: holds its panels and popups and opens and closes them. An Open method turns on the
/// black background, activates the panel and calls the panel's own open method.
/// </summary>
public class LobbyScene_Controller : MonoBehaviour
{
    /// <summary>
    /// Shared by every panel opened through OpenPanel; ClosePanel and the panels' own closes turn
    /// it off without checking whether another panel is still open.
    /// </summary>
    public GameObject m_pBlackBG;
    public UI_FeedbackPanel m_pFeedBackPanel;
    /// <summary>
    /// Other lobby scripts reach the server through this, as the citizen list cell does for auto
    /// explore.
    /// </summary>
    public LobbyWebRequest m_pLobbyWebRequest;
    public LobbyScene_Alarm m_pLobbyAlarm;
    public UIAtlas m_pItemAtlas;
    public UIAtlas m_pInvenAtlas;
    public UILabel m_pGoldLabel;
    public UILabel m_pRubyLabel;

    public GameObject m_pCitizenInfoPanel;
    public GameObject m_pCitizenListPanel;
    public GameObject m_pAutoExploreCitizenListPanel;
    public GameObject m_pAutoExploreListPanel;
    public GameObject m_pMapSelectPanel;
    public GameObject m_pMarketPanel;
    public GameObject m_pMissionPanel;
    public GameObject m_pOccupationSelectPanel;
    public GameObject m_pOccupationCitizenListPanel;
    public GameObject m_pOccupationInfoPanel;
    public GameObject m_pGuideListPanel;
    public GameObject m_pGuidePanel;
    public GameObject m_pProductItemResultPanel;
    public GameObject m_pSettingPanel;
    public GameObject m_pRoomPanel;
    public GameObject m_pRewardResultPanel;
    public GameObject m_pInventoryPanel;
    public GameObject m_pBoxRewardInfoPanel;
    public GameObject m_pDailyRewardPanel;
    public GameObject m_pCollectionEventBtn;
    public LobbyScene_CharacterExplainPanel characterExplainPanel;
    public CollectionEventPanel m_pCollectionEventPanel;
    public GameObject m_pMutationListPanel;
    public GameObject m_pBanishPointPanel;
    public CustomizeCharacterPanel m_pCustomizeCharacterPanel;
    public CollectionRewardPanel m_pCollectionRewardPanel;

    /// <summary>The lobby's ad box, made by the step check once per lobby load.</summary>
    [HideInInspector]
    public GameObject m_pLobbyRandomAdBoxObj = null;

    /// <summary>The citizen the open citizen panels work on.</summary>
    public CharacterManager.CharacterOwn m_pSelectCharacter = null;

    /// <summary>
    /// Runs once per scene load, so the event button and mission mark show the state at entry;
    /// later changes need SetActiveCollectionEventButton or m_pLobbyAlarm.CompleteMissionCheck
    /// called again.
    /// </summary>
    void Start()
    {
        SetActiveCollectionEventButton(CollectionEventManager.Instance.RemainEventCount());
        m_pLobbyAlarm.CompleteMissionCheck();
        LobbySceneStepCheck();
    }

    void Update()
    {
        // The lobby drives MissionManager's timing with each frame's delta time.
        MissionManager.GetInst().Update(Time.deltaTime);
    }

    /// <summary>The gold and ruby labels follow the player's, after the frame's answers.</summary>
    void LateUpdate()
    {
        m_pGoldLabel.text = PlayerManager.GetInst().GetGold().ToString();
        m_pRubyLabel.text = PlayerManager.GetInst().GetRuby().ToString();
    }

    public void OpenOkPanel(string str)
    {
        OpenOkPanel(str, UI_Ok.State.Normal);
    }

    public void OpenOkPanel(string str, UI_Ok.State state)
    {
        m_pFeedBackPanel.OpenOkPanel(str, state);
    }

    public void OpenOkCancelPanel(string str, UI_OkCancel.State state, bool isImg, JsonObjectCollection jsonData = null)
    {
        m_pFeedBackPanel.OpenOkCancelPanel(str, state, isImg, jsonData);
    }

    /// <summary>
    /// Returns the panel so each Open method can chain GetComponent and the panel's own open call
    /// in one expression.
    /// </summary>
    GameObject OpenPanel(GameObject panel)
    {
        m_pBlackBG.SetActive(true);
        panel.SetActive(true);
        return panel;
    }

    void ClosePanel(GameObject panel)
    {
        m_pBlackBG.SetActive(false);
        panel.SetActive(false);
    }

    public void OpenCitizenInfoPanel(LobbyScene_CitizenInfoPanel.PanelState state)
    {
        // The info panel reads m_pSelectCharacter as it opens, so set that before calling; a null
        // citizen shows an empty name.
        OpenPanel(m_pCitizenInfoPanel).GetComponent<LobbyScene_CitizenInfoPanel>().OpenPanel(state);
    }

    public void OpenCitizenListPanel(LobbyScene_CitizenListPanel.PanelState state, bool isInit)
    {
        OpenPanel(m_pCitizenListPanel).GetComponent<LobbyScene_CitizenListPanel>().OpenPanel(state, isInit);
    }

    public void OpenAutoExploreCitizenListPanel(LobbyScene_AutoExploreCitizenListPanel.PanelState state, bool isInit)
    {
        OpenPanel(m_pAutoExploreCitizenListPanel).GetComponent<LobbyScene_AutoExploreCitizenListPanel>().OpenPanel(state, isInit);
    }

    public void OpenMutationListPanel(LobbyScene_MutationListPanel.PanelState state, bool isInit)
    {
        OpenPanel(m_pMutationListPanel).GetComponent<LobbyScene_MutationListPanel>().OpenPanel(state, isInit);
    }

    public void OpenBanishPointPanel(LobbyScene_BanishPointPanel.PanelState state)
    {
        OpenPanel(m_pBanishPointPanel).GetComponent<LobbyScene_BanishPointPanel>().OpenPanel(state);
    }

    /// <summary>The citizen info panel's customize button: m_pSelectCharacter's looks, on a tab.</summary>
    public void OpenCustomizeCharacterPanel(CustomizeCharacterPanel.Type type)
    {
        // Not routed through OpenPanel, so the black background stays as it is; if the info panel
        // has never been opened, the state passed on is its default, Normal.
        m_pCustomizeCharacterPanel.Show(m_pCitizenInfoPanel.GetComponent<LobbyScene_CitizenInfoPanel>().GetPanelState(), type);
    }

    /// <summary>One row per thema.</summary>
    public void OpenAutoExploreListPanel()
    {
        Transform grid = OpenPanel(m_pAutoExploreListPanel).transform.Find("Grid");
        // Walked from the last child down because each DestroyImmediate shifts the later indices;
        // destroying at once, not at frame end, lets Reposition below lay out only the new rows.
        for (int i = grid.childCount - 1; i >= 0; i--)
            DestroyImmediate(grid.GetChild(i).gameObject);
        // One row per thema, in MapManager's list order; an empty list leaves the grid empty.
        foreach (MapManager.ThemaData thema in MapManager.GetInst().m_lThemaDataList)
            NGUITools.AddChild(grid.gameObject, ResourcesManager.GetInst().GetUIResources("AutoExploreListContent") as GameObject).GetComponent<LobbyScene_AutoExploreListContent>().Init(thema);
        grid.GetComponent<UIGrid>().Reposition();
    }

    public void CloseAutoExploreListPanel()
    {
        ClosePanel(m_pAutoExploreListPanel);
    }

    public void OpenMapSelectPanel()
    {
        OpenPanel(m_pMapSelectPanel).GetComponent<LobbyScene_MapSelectPanel>().OpenPanel();
    }

    public void CloseMapSelectPanel()
    {
        ClosePanel(m_pMapSelectPanel);
    }

    public void OpenMarketPanel()
    {
        OpenPanel(m_pMarketPanel).GetComponent<LobbyScene_MarketPanel>().OpenPanel();
    }

    public void OpenMissionPanel()
    {
        OpenPanel(m_pMissionPanel).GetComponent<LobbyScene_MissionPanel>().OpenPanel();
    }

    public void CloseMissionPanel()
    {
        ClosePanel(m_pMissionPanel);
    }

    public void OpenRoomPanel(LobbyScene_RoomPanel.PanelState state)
    {
        OpenPanel(m_pRoomPanel).GetComponent<LobbyScene_RoomPanel>().OpenPanel(state);
    }

    public void OpenSettingPanel()
    {
        // Only activated; no open method of the setting panel is called.
        OpenPanel(m_pSettingPanel);
    }

    public void CloseSettingPanel()
    {
        ClosePanel(m_pSettingPanel);
    }

    /// <summary>One row per guide and one per guide mission step.</summary>
    public void OpenGuideListPanel()
    {
        // Both grids are cleared and refilled on every open, so they follow the current guide
        // tables; MissionGrid is found on the same panel OpenPanel just activated.
        Transform guides = OpenPanel(m_pGuideListPanel).transform.Find("GuideGrid"), missions = m_pGuideListPanel.transform.Find("MissionGrid");
        for (int i = guides.childCount - 1; i >= 0; i--)
            DestroyImmediate(guides.GetChild(i).gameObject);
        for (int i = missions.childCount - 1; i >= 0; i--)
            DestroyImmediate(missions.GetChild(i).gameObject);
        foreach (GuideManager.GuideData guide in GuideManager.GetInst().m_lGuideDataList)
            NGUITools.AddChild(guides.gameObject, ResourcesManager.GetInst().GetUIResources("GuideListContent") as GameObject).GetComponent<LobbyScene_GuideListContent>().Init(guide);
        foreach (GuideManager.GuideStepData step in GuideManager.GetInst().m_lGuideStepDataList)
            NGUITools.AddChild(missions.gameObject, ResourcesManager.GetInst().GetUIResources("GuideMissionContent") as GameObject).GetComponent<LobbyScene_GuideMissionContent>().Init(step);
        guides.GetComponent<UIGrid>().Reposition();
        missions.GetComponent<UIGrid>().Reposition();
    }

    public void OpenGuidePanel(GuideManager.GuideData guide, LobbyScene_GuidePanel.PanelState state)
    {
        OpenPanel(m_pGuidePanel).GetComponent<LobbyScene_GuidePanel>().OpenPanel(guide, state);
    }

    public void OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState state, LobbyScene_RewardResultPanel.BoxType boxType)
    {
        OpenPanel(m_pRewardResultPanel).GetComponent<LobbyScene_RewardResultPanel>().OpenPanel(state, boxType);
    }

    public void OpenProductItemResultPanel(int itemId)
    {
        OpenPanel(m_pProductItemResultPanel).GetComponent<LobbyScene_ProductItemResultPanel>().OpenPanel(itemId);
    }

    public void OpenItemListPanel(bool isInit, LobbyScene_InventoryPanel.Type type, LobbyScene_InventoryPanel.PanelState state)
    {
        OpenPanel(m_pInventoryPanel).GetComponent<LobbyScene_InventoryPanel>().OpenPanel(isInit, type, state);
    }

    public void OpenOccupationPanel()
    {
        OpenPanel(m_pOccupationSelectPanel).GetComponent<LobbyScene_OccupationPanel>().OpenPanel();
    }

    public void CloseOccupationPanel()
    {
        ClosePanel(m_pOccupationSelectPanel);
    }

    /// <summary>The selected occupation's name and its rewards.</summary>
    public void OpenOccupationInfoPanel()
    {
        // InvasionManager's m_pNowSelectOccupation must be set before this opens.
        Transform panel = OpenPanel(m_pOccupationInfoPanel).transform;
        InvasionManager.OccupationData occupation = InvasionManager.GetInst().m_pNowSelectOccupation;
        panel.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_NAME_" + occupation.m_iId);
        // m_aRewards has one row per reward, with columns type, ref id and count; row i fills
        // child Rewards/Reward{i}, so the panel needs at least as many reward children as rows.
        for (int i = 0; i < occupation.m_aRewards.GetLength(0); i++)
        {
            Transform reward = panel.Find("Rewards/Reward" + i);
            int type = occupation.m_aRewards[i, 0], refId = occupation.m_aRewards[i, 1], count = occupation.m_aRewards[i, 2];
            // A box reward shows only its gacha name; any other type shows GOLD for the gold type
            // and RUBY for the rest, then the count, so gold with count 300 reads the GOLD text
            // followed by " X 300".
            if (type == (int)Reward.REWARD_GATE_KEEPER.BOX)
                reward.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + refId);
            else
                reward.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText(type == (int)Reward.REWARD_GATE_KEEPER.GOLD ? "GOLD" : "RUBY") + " X " + count;
        }
    }

    public void OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState state)
    {
        OpenPanel(m_pOccupationCitizenListPanel).GetComponent<LobbyScene_OccuaptionCitizenPanel>().OpenPanel(state);
    }

    public void OpenCollectionEventPanel()
    {
        // These two popups open through their own Show, without the black background.
        m_pCollectionEventPanel.Show();
    }

    public void OpenCollectionRewardPanel()
    {
        m_pCollectionRewardPanel.Show();
    }

    /// <summary>The collection event button shows while any event remains.</summary>
    public void SetActiveCollectionEventButton(int remainCount)
    {
        m_pCollectionEventBtn.SetActive(remainCount > 0);
    }

    /// <summary>
    /// The lobby's entry steps: the daily reward panel when the login just granted today's reward,
    /// else, once per lobby load, the random ad box.
    /// </summary>
    public void LobbySceneStepCheck()
    {
        if (PlayerManager.GetInst().m_isGetDailyReward)
        {
            // The panel clears the flag once it has marked today's reward.
            OpenPanel(m_pDailyRewardPanel).GetComponent<LobbyScene_DailyRewardPanel>().OpenPanel(false);
        }
        else if (PlayerManager.GetInst().m_isLobbySceneRandomEventCheck == false)
        {
            // Set before spawning, so a later step check skips the ad box until something clears
            // the flag on PlayerManager.
            PlayerManager.GetInst().m_isLobbySceneRandomEventCheck = true;
            // Parented to this controller and renamed to drop Unity's (Clone) suffix.
            m_pLobbyRandomAdBoxObj = Instantiate(ResourcesManager.GetInst().GetAdBoxResources("LobbyRandomAdBox") as GameObject, transform);
            m_pLobbyRandomAdBoxObj.name = "LobbyRandomAdBox";
        }
    }

    /// <summary>The random ad box's click: the box reward prompt.</summary>
    public void OpenLobbyRandomBox()
    {
        OpenPanel(m_pBoxRewardInfoPanel).GetComponent<LobbyScene_BoxRewardInfoPanel>().OpenPanel(LobbyScene_BoxRewardInfoPanel.PanelState.LobbyRandomBox);
    }

    /// <summary>
    /// count gold icons burst from position (each at an angle between the two and a distance between
    /// the two) and fly to the gold label, where they vanish.
    /// </summary>
    public void GettingGoldEffect(Vector3 position, int minAngle, int maxAngle, float minDistance, float maxDistance, int count)
    {
        // A count of zero or less spawns nothing.
        for (int i = 0; i < count; i++)
        {
            GameObject icon = Instantiate(ResourcesManager.GetInst().GetUIResources("GoldIcon") as GameObject, transform);
            icon.name = "GoldIcon";
            // The int overload of Random.Range excludes the max, so 0 and 180 give a whole degree
            // from 0 to 179, then converted to radians.
            float angle = Random.Range(minAngle, maxAngle) * System.MathF.PI / 180f;
            // The float overload includes both ends.
            float distance = Random.Range(minDistance, maxDistance);
            // Offset only in x and y; an angle of 90 degrees and a distance of 2 put the icon 2
            // units straight above position.
            icon.transform.position = position + new Vector3(System.MathF.Cos(angle) * distance, System.MathF.Sin(angle) * distance, 0f);
            StartCoroutine(FlyGoldIcon(icon.transform));
        }
    }

    /// <summary>
    /// Re-reads the gold label's position every frame, so the icon still heads for the label if the
    /// label moves.
    /// </summary>
    IEnumerator FlyGoldIcon(Transform icon)
    {
        Vector3 from = icon.position;
        // t advances by frame time and the last step runs with t under 0.5, so the icon ends close
        // to, not exactly on, the label; at 60 frames a second about 30 steps run.
        for (float t = 0f; t < 0.5f; t += Time.deltaTime)
        {
            icon.position = Vector3.Lerp(from, m_pGoldLabel.transform.position, t / 0.5f);
            yield return null;
        }
        // If the controller is destroyed first, the coroutine stops and the icon, being its child,
        // goes with it.
        Destroy(icon.gameObject);
    }
}
