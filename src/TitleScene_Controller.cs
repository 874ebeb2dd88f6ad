/*
 * Runs at scene start. It first fills every manager from the JSON tables under Resources/Data and
 * then starts the login. Most tables go through SubUtill.ParseTable into a manager's list;
 * packages and collection characters are also regrouped here.
 */
using System.Collections.Generic;
using ChemiJson;
using UnityEngine;

/// <summary>
/// The boot: loads every table from Resources/Data into its manager, logs in, and the login's
/// answer opens the lobby.
/// </summary>
public class TitleScene_Controller : MonoBehaviour
{
    public LobbyWebRequest m_pLobbyWebRequest;
    public UI_FeedbackPanel m_pFeedBackPanel;

    /// <summary>
    /// Login is called only after LoadTables returns, so the managers are already filled when the
    /// login starts.
    /// </summary>
    void Start()
    {
        LoadTables();
        m_pLobbyWebRequest.Login();
    }

    /// <summary>
    /// Resources.Load takes the path without its extension and gives null for a missing asset, so
    /// the next line throws. A table whose top level is not a JSON array fails the cast.
    /// </summary>
    static JsonArrayCollection LoadTable(string name)
    {
        TextAsset text = Resources.Load<TextAsset>("Data/" + name);
        return (JsonArrayCollection)new JsonTextParser().Parse(text.text);
    }

    /// <summary>Each table into its manager; a table that is missing or malformed throws.</summary>
    public static void LoadTables()
    {
        LanguageManager.GetInst().ParseLanguageData(LoadTable("Language"));
        GlobalManager.GetInst().ParseConstData(LoadTable("Const"));

        CharacterManager.GetInst().ParseHairData(LoadTable("Hair"));
        CharacterManager.GetInst().ParseFaceData(LoadTable("Face"));
        CharacterManager.GetInst().ParseCitizenNamedData(LoadTable("CitizenNamed"));
        CharacterManager.GetInst().ParseCitizenLevelData(LoadTable("CitizenLevel"));

        ItemManager.GetInst().ParseItemData(LoadTable("Item"));
        ItemManager.GetInst().ParseItemSuitData(LoadTable("ItemSuit"));
        ItemManager.GetInst().ParseItemMaskData(LoadTable("ItemMask"));
        ItemManager.GetInst().ParseItemBotData(LoadTable("ItemBot"));
        ItemManager.GetInst().ParseItemGradeData(LoadTable("ItemGrade"));
        MissileManager.GetInst().ParseMissileData(LoadTable("Missile"));

        MapManager.GetInst().ParseMapData(LoadTable("Map"));
        MapManager.GetInst().ParseThemaData(LoadTable("Thema"));
        MapManager.GetInst().ParseUnlockConditionData(LoadTable("UnlockCondition"));
        MapManager.GetInst().ParseChallengeRewardData(LoadTable("ChallengeReward"));

        RoomManager.GetInst().ParseRoomData(LoadTable("Room"));
        InventoryManager.GetInst().ParseInventoryData(LoadTable("Inventory"));
        InvasionManager.GetInst().ParseOccupationData(LoadTable("Occupation"));
        GuideManager.GetInst().ParseGuideData(LoadTable("Guide"));
        GuideManager.GetInst().ParseGuideStepData(LoadTable("GuideStep"));
        MarketManager.GetInst().ParseMarketSaleData(LoadTable("MarketSale"));
        BuffManager.GetInst().ParsePrepareBuffData(LoadTable("PrepareBuff"));
        TutorialManager.Instance.ParseTutorialStepData(LoadTable("TutorialStep"));
        TutorialManager.Instance.ParseTutorialMissionData(LoadTable("TutorialMission"));

        // Missions and their open conditions are added one row at a time through MissionManager
        // rather than by replacing a list.
        MissionManager.GetInst().ClearMission();
        foreach (MissionManager.MissionData mission in SubUtill.ParseTable<MissionManager.MissionData>(LoadTable("Mission")))
            MissionManager.GetInst().AddMission(mission);
        MissionManager.GetInst().ClearMissionOpenCondi();
        foreach (MissionManager.MissionOpenCondition condition in SubUtill.ParseTable<MissionManager.MissionOpenCondition>(LoadTable("MissionOpenCondition")))
            MissionManager.GetInst().AddMissionOpenCondition(condition);

        // These assignments replace the lists, so a repeated load leaves no old rows.
        RewardManager.GetInst().m_lDailyRewardDataList = SubUtill.ParseTable<RewardManager.DailyRewardData>(LoadTable("DailyReward"));
        RewardManager.GetInst().m_lPvPRankRewardDataList = SubUtill.ParseTable<RewardManager.PvPRankRewardData>(LoadTable("PvPRankReward"));
        RewardManager.GetInst().m_lGachaDataList = SubUtill.ParseTable<RewardManager.Gacha>(LoadTable("Gacha"));
        // Emptied first because the loop below only adds to it; without this, a second LoadTables
        // would append every package reward twice.
        RewardManager.GetInst().m_dPackageRewardDataList.Clear();
        // Groups the rows by package: the first row of a package creates its list and later rows
        // append in table order. Rows (7, Gold), (7, Ruby) and (9, Item) give package 7 two
        // rewards and package 9 one.
        foreach (PackageRewardRow row in SubUtill.ParseTable<PackageRewardRow>(LoadTable("PackageReward")))
        {
            if (!RewardManager.GetInst().m_dPackageRewardDataList.ContainsKey(row.m_iPackageId))
                RewardManager.GetInst().m_dPackageRewardDataList.Add(row.m_iPackageId, new List<RewardManager.RewardData>());
            RewardManager.GetInst().m_dPackageRewardDataList[row.m_iPackageId].Add(new RewardManager.RewardData() { m_eType = row.m_eType, m_iRefId = row.m_iRefId, m_strRef = row.m_strRef });
        }

        MonsterManager.GetInst().m_lMonsterDataList = SubUtill.ParseTable<MonsterManager.MonsterData>(LoadTable("Monster"));
        MonsterManager.GetInst().m_lMonsterSetDataList = SubUtill.ParseTable<MonsterManager.MonsterSetData>(LoadTable("MonsterSet"));
        MonsterManager.GetInst().m_lMonsterDropDataList = SubUtill.ParseTable<MonsterManager.MonsterDropData>(LoadTable("MonsterDrop"));

        CollectionRewardManager.Instance.list_ThemaData = SubUtill.ParseTable<CollectionRewardManager.ThemaData>(LoadTable("CollectionThema"));
        // Rebuilt from the themes just parsed, in theme order. Clearing first keeps a repeated
        // load from doubling it.
        CollectionRewardManager.Instance.list_Character.Clear();
        foreach (CollectionRewardManager.ThemaData thema in CollectionRewardManager.Instance.list_ThemaData)
            CollectionRewardManager.Instance.list_Character.AddRange(thema.list_Character);
    }

    /// <summary>A row of the PackageReward table: one reward of a package.</summary>
    public class PackageRewardRow
    {
        public int m_iPackageId;
        /// <summary>
        /// The table holds a number here, and ParseTable turns it into the enum with Enum.ToObject.
        /// </summary>
        public RewardManager.Type m_eType;
        public int m_iRefId;
        public string m_strRef;
    }
}
