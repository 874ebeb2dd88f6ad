/*
 * Builds the argument dictionary for each request, a path plus named values, and sends it through
 * WebServer.Instance.StartWebRequest. OnWebResponse switches on the request's path, reads the
 * answer (and for several paths the request's own args) into the managers, then reopens or
 * refreshes the matching panel. OnRefused turns a refusal code into an OK popup in whichever scene
 * controller exists. ParseLogin rebuilds the whole player state for both login and linked-account
 * sign-in. ParseRewards and ParseTotals are shared by the answers that grant rewards or set gold
 * and ruby.
 */
using System.Collections.Generic;
using ChemiJson;
using UnityEngine;

/// <summary>
/// One method per request the game makes, and the handler of each answer, which hands it to the
/// managers and refreshes the open panel.
/// </summary>
public class LobbyWebRequest : MonoBehaviour
{
    public void Login()
    {
        // Login is the only request sent with the Title type; every other request goes as Lobby.
        // Its answer is parsed by ParseLogin, then the lobby scene loads.
        WebServer.Instance.StartWebRequest("user/login", new Dictionary<string, object>(), true, WebServer.RequestData.Type.Title);
    }

    public void InAppPurchase(string productId, string receipt)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("productId", productId);
        args.Add("receipt", receipt);
        WebServer.Instance.StartWebRequest("purchase/inapp", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void AdReward(AdManager.State state, JsonObjectCollection data)
    {
        // ToArgs copies the popup data's members first, so a "state" member in that data is
        // overwritten by the enum value set next.
        Dictionary<string, object> args = ToArgs(data);
        // The enum is sent as an int; the ad/reward handler unboxes m_dArgs["state"] as int and
        // casts it back to AdManager.State.
        args["state"] = (int)state;
        WebServer.Instance.StartWebRequest("ad/reward", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void CollectionEventReward(int eventSrl)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("eventSrl", eventSrl);
        WebServer.Instance.StartWebRequest("event/collect", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void GetCharacterReward(int characterId, int themaId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("characterId", characterId);
        args.Add("themaId", themaId);
        WebServer.Instance.StartWebRequest("collection/character", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void GetSetCharacterReward(int themaId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("themaId", themaId);
        WebServer.Instance.StartWebRequest("collection/thema", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void MarketProductBuy(int saleId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("id", saleId);
        WebServer.Instance.StartWebRequest("market/buy", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>Each citizen onto its thema's auto explore; mode 1 shows map select after the answer,
    /// mode 2 the auto-explore list.</summary>
    public void AutoExploreUpdate(List<MapManager.AutoExploreInfo> list, int mode)
    {
        // One small dictionary per citizen. Two infos give a list of two entries, each holding
        // only characterSrl and themaId.
        List<Dictionary<string, object>> infos = new List<Dictionary<string, object>>();
        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("characterSrl", list[i].m_iCharacterSrl);
            info.Add("themaId", list[i].m_iThemaId);
            infos.Add(info);
        }
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("list", infos);
        // The handler reads mode back from the request args with an (int) unbox: 1 opens map
        // select, and any other value opens the auto-explore list.
        args.Add("mode", mode);
        WebServer.Instance.StartWebRequest("autoexplore/update", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>Every waiting character of that grade leaves; citizens give banish points.</summary>
    public void BanishWaitCharacter(int grade)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("grade", grade);
        // The answer handler reuses this grade from the request args to remove the matching
        // waiting characters.
        WebServer.Instance.StartWebRequest("banish/wait", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void BanishPointGacha()
    {
        WebServer.Instance.StartWebRequest("banish/gacha", new Dictionary<string, object>(), true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>args: characterSrl, type (CustomizeCharacterPanel.Type) and id.</summary>
    public void CustomizeCharacter(Dictionary<string, object> args)
    {
        // The dictionary is sent as given. The handler unboxes args["type"] as a double before
        // casting it to int, so the caller must store that value as a double, or the unboxing
        // throws.
        WebServer.Instance.StartWebRequest("character/customize", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>The answer's character gives the held one of its srl its looks.</summary>
    static void UpdateCharacter(JsonObjectCollection data)
    {
        // A fresh CharacterOwn is built from the answer, and only its m_pData is copied onto the
        // held character with the same m_iId, so that character's other fields, such as RP, stay
        // as they are. If no held character matches, Find returns null and the assignment throws.
        CharacterManager.CharacterOwn changed = CharacterManager.GetInst().CreateCharacterOwn(data);
        PlayerManager.GetInst().m_lCharacterList.Find(r => r.m_iId == changed.m_iId).m_pData = changed.m_pData;
    }

    public void ChallengeRewardGet(int themaId, int rewardId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("themaId", themaId);
        // The handler marks the reward got from these two request args rather than from the
        // answer.
        args.Add("rewardId", rewardId);
        WebServer.Instance.StartWebRequest("challenge/reward", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void MissionChange(int closeId, int openId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        // The answer handler passes these ids, read from the request args, to
        // MissionManager.ParseMissionChangeData.
        args.Add("closeId", closeId);
        args.Add("openId", openId);
        WebServer.Instance.StartWebRequest("mission/change", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void MissionComplete(int missionId, int nextId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        // Each list has a single element; the handler passes both lists, from the request args, to
        // MissionManager.ParseMissionUpdateData.
        args.Add("completeIds", new List<int>() { missionId });
        args.Add("openIds", new List<int>() { nextId });
        WebServer.Instance.StartWebRequest("mission/complete", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void GetGuideMissionReward(int stepId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("stepId", stepId);
        WebServer.Instance.StartWebRequest("guide/reward", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>Every citizen not exploring gets its RP back for gold; isCitizenList: opened from the occupation citizens.</summary>
    public void AllRpCure(int gold, bool isCitizenList)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("gold", gold);
        // The handler reads this flag back to choose between reopening the occupation citizen
        // panel and the occupation select panel.
        args.Add("citizenList", isCitizenList);
        WebServer.Instance.StartWebRequest("rp/cureall", args, true, WebServer.RequestData.Type.Lobby);
    }

    public void SetNationCode(int nationCode)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("nationCode", nationCode);
        WebServer.Instance.StartWebRequest("user/nation", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>Links the account to an id and password.</summary>
    public void MappingRegist(string id, string password)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("id", id);
        args.Add("password", password);
        WebServer.Instance.StartWebRequest("account/regist", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>Signs in to a linked account: its player comes back as at login.</summary>
    public void MappingGet(string id, string password)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("id", id);
        args.Add("password", password);
        WebServer.Instance.StartWebRequest("account/get", args, true, WebServer.RequestData.Type.Lobby);
    }

    /// <summary>The members of a popup's JSON data as request args.</summary>
    public static Dictionary<string, object> ToArgs(JsonObjectCollection data)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        // A null data gives an empty dictionary. A repeated member name keeps its last value,
        // because the indexer overwrites.
        if (data != null)
        {
            foreach (JsonObject value in data)
                args[value.Name] = value.GetValue();
        }
        return args;
    }

    /// <summary>The player's gold and ruby, the new totals an answer carries.</summary>
    static void ParseTotals(JsonObjectCollection answer)
    {
        PlayerManager.GetInst().SetRuby(SubUtill.ParseInt(answer, "ruby"));
        PlayerManager.GetInst().SetGold(SubUtill.ParseInt(answer, "gold"));
    }

    /// <summary>The new totals, then the rewards an answer lists, granted and kept for the reward result.</summary>
    static void ParseRewards(JsonObjectCollection answer)
    {
        ParseTotals(answer);
        // Every handler that opens the reward result panel calls this first, so the panel's rows
        // come from this answer's rewards.
        RewardManager.GetInst().ParseRewardData((JsonArrayCollection)answer["rewards"]);
    }

    LobbyScene_Controller GetLobbyScene()
    {
        // The lookup runs on every call. In a scene whose SceneController has no
        // LobbyScene_Controller, GetComponent gives null, and OnRefused relies on that to tell the
        // scenes apart.
        return GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
    }

    /// <summary>A refusal (result not 0), logged by WebServer, is shown in the lobby's or the title's OK popup.</summary>
    public void OnRefused(WebServer.RequestData request, int result)
    {
        // The refusal code is inserted into the localized SERVER_ERROR text.
        string text = LanguageManager.GetInst().GetText("SERVER_ERROR", result.ToString());
        LobbyScene_Controller pLobbyScene = GetLobbyScene();
        TitleScene_Controller pTitleScene = GameObject.Find("SceneController").GetComponent<TitleScene_Controller>();
        // The lobby popup is used when a lobby controller exists; otherwise the title's feedback
        // popup is used, and with neither controller nothing is shown.
        if (pLobbyScene != null)
            pLobbyScene.OpenOkPanel(text);
        else if (pTitleScene != null)
            pTitleScene.m_pFeedBackPanel.OpenOkPanel(text, UI_Ok.State.Normal);
    }

    public void OnWebResponse(WebServer.RequestData request, JsonObjectCollection answer)
    {
        // Unlisted paths are ignored. Several cases read values back from request.m_dArgs, the
        // dictionary built by the sending method, so a key renamed there must be renamed here as
        // well.
        switch (request.m_strPath)
        {
            case "user/login":
                // The answer is parsed completely before the lobby scene load starts.
                ParseLogin(answer);
                AutoFade.LoadLevel("LobbyScene");
                break;
            case "event/collect":
                // The event's srl, count and cycle are stored before the rewards are parsed and
                // the event panel is refreshed.
                CollectionEventManager.Instance.ParseCollectionReward(SubUtill.ParseInt(answer, "srl"), SubUtill.ParseInt(answer, "count"), SubUtill.ParseInt(answer, "cycle"));
                ParseRewards(answer);
                GetLobbyScene().m_pCollectionEventPanel.Refersh();
                break;
            case "collection/character":
            case "collection/thema":
                // Both collection paths share this case: the answer's single collection entry
                // updates its record, then the rewards are parsed, then the panel refreshes.
                CollectionRewardManager.Instance.ParseServerDataOne((JsonObjectCollection)answer["collection"]);
                ParseRewards(answer);
                GetLobbyScene().m_pCollectionRewardPanel.Refersh();
                break;
            case "market/buy":
                ParseRewards(answer);
                GetLobbyScene().OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.Normal, LobbyScene_RewardResultPanel.BoxType.Default);
                break;
            case "autoexplore/update":
                ParseThemas((JsonArrayCollection)answer["themas"]);
                // Mode is unboxed as the int that AutoExploreUpdate stored: 1 opens map select,
                // and 2 or any other value opens the auto-explore list.
                if ((int)request.m_dArgs["mode"] == 1)
                    GetLobbyScene().OpenMapSelectPanel();
                else
                    GetLobbyScene().OpenAutoExploreListPanel();
                break;
            case "banish/wait":
                int grade = (int)request.m_dArgs["grade"];
                // The local waiting list is trimmed by the grade sent in the request, not from the
                // answer. Only the banish point total is read from the answer.
                PlayerManager.GetInst().m_lWaitCharacterList.RemoveAll(r => r.m_pData.m_iGrade == grade);
                PlayerManager.GetInst().SetBanishPoint(SubUtill.ParseInt(answer, "banishPoint"));
                // Banishing citizens refreshes the citizen list; any other grade refreshes the
                // mutation list.
                if (grade == CharacterData.eGrade.CITIZEN)
                    GetLobbyScene().m_pCitizenListPanel.GetComponent<LobbyScene_CitizenListPanel>().UpdateCitizenList(true);
                else
                    GetLobbyScene().m_pMutationListPanel.GetComponent<LobbyScene_MutationListPanel>().UpdateMutationList(true);
                break;
            case "banish/gacha":
                PlayerManager.GetInst().SetBanishPoint(SubUtill.ParseInt(answer, "banishPoint"));
                ParseRewards(answer);
                LobbyScene_BanishPointPanel banishPanel = GetLobbyScene().m_pBanishPointPanel.GetComponent<LobbyScene_BanishPointPanel>();
                // The banish point panel reopens in its current state, so it shows the new point
                // total, and then the reward result panel opens.
                banishPanel.OpenPanel(banishPanel.GetPanelState());
                GetLobbyScene().OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.Normal, LobbyScene_RewardResultPanel.BoxType.Default);
                break;
            case "character/customize":
                UpdateCharacter((JsonObjectCollection)answer["character"]);
                // Only ruby is read from this answer; gold is left as it is.
                PlayerManager.GetInst().SetRuby(SubUtill.ParseInt(answer, "ruby"));
                // The type is unboxed from the request args as a double, then cast to int and to
                // the panel's Type.
                GetLobbyScene().OpenCustomizeCharacterPanel((CustomizeCharacterPanel.Type)(int)(double)request.m_dArgs["type"]);
                break;
            case "challenge/reward":
                int themaId = (int)request.m_dArgs["themaId"];
                // The reward is marked got locally from the request's themaId and rewardId, before
                // the answer's rewards are parsed.
                MapManager.GetInst().GetMapThemaData(themaId).m_lChallengeRewardData.Find(r => r.m_iId == (int)request.m_dArgs["rewardId"]).m_isGet = true;
                ParseRewards(answer);
                GetLobbyScene().m_pMapSelectPanel.GetComponent<LobbyScene_MapSelectPanel>().OpenChallengeRewardPanel(themaId);
                break;
            case "mission/change":
                // The mission lists change from the request's closeId and openId; the answer
                // supplies only the free-change timestamp and the ruby total.
                MissionManager.GetInst().ParseMissionChangeData(request.m_dArgs);
                MissionManager.GetInst().m_iLastFreeMissionChangeTs = SubUtill.ParseInt(answer, "lastFreeMissionChangeTs");
                PlayerManager.GetInst().SetRuby(SubUtill.ParseInt(answer, "ruby"));
                // OpenPanel destroys and rebuilds every mission row, so the changed list shows at
                // once.
                GetLobbyScene().m_pMissionPanel.GetComponent<LobbyScene_MissionPanel>().OpenPanel();
                break;
            case "mission/complete":
                MissionManager.GetInst().ParseMissionUpdateData(request.m_dArgs);
                ParseRewards(answer);
                PlayerManager.GetInst().m_iMissionClearCnt = SubUtill.ParseInt(answer, "missionClearCnt");
                // The alarm is checked after the missions and the clear count are updated, and
                // before the mission panel is rebuilt.
                GetLobbyScene().m_pLobbyAlarm.CompleteMissionCheck();
                GetLobbyScene().m_pMissionPanel.GetComponent<LobbyScene_MissionPanel>().OpenPanel();
                break;
            case "guide/reward":
                PlayerManager.GetInst().m_iGuideStep = SubUtill.ParseInt(answer, "guideStep");
                // Each guide reward taken sets the step from the answer and resets the clear flag
                // to false.
                PlayerManager.GetInst().m_isGuideClear = false;
                ParseTotals(answer);
                GetLobbyScene().OpenGuideListPanel();
                break;
            case "rp/cureall":
                // The answer carries only gold. RP is refilled locally to GetMaxRp for each
                // citizen, skipping any citizen that a thema holds on auto explore.
                PlayerManager.GetInst().SetGold(SubUtill.ParseInt(answer, "gold"));
                foreach (CharacterManager.CharacterOwn own in PlayerManager.GetInst().m_lCharacterList)
                {
                    if (own.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN && !MapManager.GetInst().IsAutoExploreCharacter(own.m_iId))
                        own.m_iRp = CharacterManager.GetInst().GetMaxRp(own);
                }
                // The request's citizenList flag picks the panel to reopen: the occupation citizen
                // panel in its current state, or the occupation select panel.
                if ((bool)request.m_dArgs["citizenList"])
                {
                    LobbyScene_OccuaptionCitizenPanel citizenPanel = GetLobbyScene().m_pOccupationCitizenListPanel.GetComponent<LobbyScene_OccuaptionCitizenPanel>();
                    citizenPanel.OpenPanel(citizenPanel.GetPanelState());
                }
                else
                    GetLobbyScene().m_pOccupationSelectPanel.GetComponent<LobbyScene_OccupationPanel>().OpenPanel();
                break;
            case "account/regist":
                // A successful link parses nothing and only shows the success text.
                GetLobbyScene().OpenOkPanel(LanguageManager.GetInst().GetText("MAPPING_REGIST_SUCCESS"));
                break;
            case "account/get":
                ParseLogin(answer);
                // Same handling as user/login, plus clearing the lobby's random event check flag
                // before the scene loads.
                PlayerManager.GetInst().m_isLobbySceneRandomEventCheck = false;
                AutoFade.LoadLevel("LobbyScene");
                break;
            case "purchase/inapp":
                ParseRewards(answer);
                GetLobbyScene().OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.Normal, LobbyScene_RewardResultPanel.BoxType.Default);
                break;
            case "ad/reward":
                // The Customize state skips ParseRewards and the reward result: it only applies
                // the answer's character and opens the customize panel on Random.
                if ((AdManager.State)(int)request.m_dArgs["state"] == AdManager.State.Customize)
                {
                    // The random style: the answer's character.
                    UpdateCharacter((JsonObjectCollection)answer["character"]);
                    GetLobbyScene().OpenCustomizeCharacterPanel(CustomizeCharacterPanel.Type.Random);
                    break;
                }
                ParseRewards(answer);
                // VideoRandom also closes the box reward info panel before the reward result
                // opens.
                if ((AdManager.State)(int)request.m_dArgs["state"] == AdManager.State.VideoRandom)
                    GetLobbyScene().m_pBoxRewardInfoPanel.GetComponent<LobbyScene_BoxRewardInfoPanel>().ClosePanel();
                GetLobbyScene().OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.Normal, LobbyScene_RewardResultPanel.BoxType.Default);
                break;
        }
    }

    /// <summary>
    /// One CharacterOwn per array element, in array order; an empty array gives an empty list.
    /// </summary>
    static List<CharacterManager.CharacterOwn> ParseCharacters(JsonArrayCollection data)
    {
        List<CharacterManager.CharacterOwn> list = new List<CharacterManager.CharacterOwn>();
        for (int i = 0; i < data.Count; i++)
            list.Add(CharacterManager.GetInst().CreateCharacterOwn((JsonObjectCollection)data[i]));
        return list;
    }

    /// <summary>The player's whole state from the login answer (the save's format, see README).</summary>
    public static void ParseLogin(JsonObjectCollection answer)
    {
        // Server time is set first, before any other part of the answer is read.
        SubUtill.SetServerTime(SubUtill.ParseInt(answer, "serverTime"));

        JsonObjectCollection player = (JsonObjectCollection)answer["player"];
        PlayerManager pm = PlayerManager.GetInst();
        pm.SetNickName(player["nickName"].GetValue().ToString());
        pm.SetGold(SubUtill.ParseInt(player, "gold"));
        pm.SetRuby(SubUtill.ParseInt(player, "ruby"));
        pm.SetFuel(SubUtill.ParseInt(player, "fuel"));
        pm.SetBanishPoint(SubUtill.ParseInt(player, "banishPoint"));
        pm.m_iGuideStep = SubUtill.ParseInt(player, "guideStep");
        pm.m_isGuideClear = (bool)player["guideClear"].GetValue();
        pm.m_iLastDailyRewardDay = SubUtill.ParseInt(player, "lastDailyRewardDay");
        pm.m_isGetDailyReward = (bool)player["getDailyReward"].GetValue();
        pm.m_iShelterUpgradeCnt = SubUtill.ParseInt(player, "shelterUpgradeCnt");
        pm.m_iMissionClearCnt = SubUtill.ParseInt(player, "missionClearCnt");
        pm.m_skipAdCount = SubUtill.ParseInt(player, "skipAdCount");
        // The tutorial starts only when tutorialClear is false.
        if (!(bool)player["tutorialClear"].GetValue())
            TutorialManager.Instance.StartTutorial();
        InventoryManager.GetInst().m_iNowInventoryLevel = SubUtill.ParseInt(player, "inventoryLevel");
        MissionManager.GetInst().m_iLastFreeMissionChangeTs = SubUtill.ParseInt(player, "lastFreeMissionChangeTs");
        InvasionManager.GetInst().SetNowActiveOccupation(SubUtill.ParseInt(player, "occupation"));

        // All three character lists are replaced wholesale, so nothing from an earlier login
        // remains in them.
        pm.m_lCharacterList = ParseCharacters((JsonArrayCollection)answer["characters"]);
        pm.m_lWaitCharacterList = ParseCharacters((JsonArrayCollection)answer["waitCharacters"]);
        pm.m_lExploreWaitList = ParseCharacters((JsonArrayCollection)answer["exploreWaitCharacters"]);

        // Citizens per job, indexed by job id, for every job.
        pm.list_CureList.Clear();
        // List_CureList, cleared above, gets one CureData per job id from 0 to eJob.COUNT - 1, so
        // list_CureList[jobId] exists for every job. Each citizen then adds 1 to its job's entry,
        // so three citizens with job 2 give list_CureList[2].count == 3. MapManager.ConditionCheck
        // reads these counts for JOB_COUNT conditions.
        for (int i = 0; i < CharacterData.eJob.COUNT; i++)
            pm.list_CureList.Add(new PlayerManager.CureData());
        for (int i = 0; i < pm.m_lCharacterList.Count; i++)
        {
            if (pm.m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                pm.list_CureList[pm.m_lCharacterList[i].m_pData.m_iJobId].count++;
        }

        // Missions, items and floors are handed whole to their managers. The item inventory must
        // be parsed before the collection checks below read it.
        MissionManager.GetInst().ParseMissionData((JsonArrayCollection)answer["missions"]);
        InventoryManager.GetInst().ParseItemInventory((JsonArrayCollection)answer["items"]);
        RoomManager.GetInst().ParseRoomFloorData((JsonArrayCollection)answer["floors"]);

        // The map table must already be loaded: each entry only sets lock, clear and star on the
        // MapData with its id, and an id missing from the table gives null and throws.
        JsonArrayCollection maps = (JsonArrayCollection)answer["maps"];
        for (int i = 0; i < maps.Count; i++)
        {
            JsonObjectCollection map = (JsonObjectCollection)maps[i];
            MapManager.MapData data = MapManager.GetInst().GetMapData(SubUtill.ParseInt(map, "id"));
            data.m_isLock = (bool)map["lock"].GetValue();
            data.m_isClear = (bool)map["clear"].GetValue();
            data.m_iNowStar = SubUtill.ParseInt(map, "star");
        }
        // Themas use the same parser as the autoexplore/update answer.
        ParseThemas((JsonArrayCollection)answer["themas"]);

        // The event manager is reset before the events and their counts are parsed.
        CollectionEventManager.Instance.Init();
        CollectionEventManager.Instance.ParseEvent((JsonArrayCollection)answer["events"]);
        CollectionEventManager.Instance.ParseEventCount_Json((JsonArrayCollection)answer["eventCounts"]);
        CollectionRewardManager.Instance.ParseServerData((JsonArrayCollection)answer["collections"]);

        // What the player holds counts as collected, as when received: named citizens with their
        // mask, suit and bot, and items.
        List<CharacterManager.CharacterOwn> all = new List<CharacterManager.CharacterOwn>(pm.m_lCharacterList);
        // Waiting characters count as held too.
        all.AddRange(pm.m_lWaitCharacterList);
        for (int i = 0; i < all.Count; i++)
        {
            // A named id of 0 means the character is not named; every other id is queued as a
            // Character get.
            if (all[i].m_iNamedId != 0)
                RewardManager.GetInst().list_Get.Add(new RewardManager.GetItemData() { m_eType = RewardManager.Type.Character, m_iRefId = all[i].m_iNamedId });
        }
        // NewCollectionAdd runs once for the queued named characters, before the item checks
        // below.
        RewardManager.GetInst().NewCollectionAdd();
        for (int i = 0; i < InventoryManager.GetInst().m_lItemInventory.Count; i++)
            RewardManager.GetInst().CheckCharacterItem(InventoryManager.GetInst().m_lItemInventory[i].m_iId);

        JsonArrayCollection buffs = (JsonArrayCollection)answer["buffs"];
        // Each buff entry sets the count of the prepare buff with its id.
        for (int i = 0; i < buffs.Count; i++)
        {
            BuffManager.GetInst().GetPrepareBuff(SubUtill.ParseInt((JsonObjectCollection)buffs[i], "id")).m_iCount = SubUtill.ParseInt((JsonObjectCollection)buffs[i], "cnt");
        }
    }

    /// <summary>Each thema's clear, stars, auto-explore citizen and state, and its challenge rewards got.</summary>
    public static void ParseThemas(JsonArrayCollection themas)
    {
        // For each thema entry, the thema with its id is updated; the thema table must already be
        // loaded.
        for (int i = 0; i < themas.Count; i++)
        {
            JsonObjectCollection thema = (JsonObjectCollection)themas[i];
            MapManager.ThemaData data = MapManager.GetInst().GetMapThemaData(SubUtill.ParseInt(thema, "id"));
            data.m_isClear = (bool)thema["clear"].GetValue();
            data.m_iNowStar = SubUtill.ParseInt(thema, "star");
            // A value of 0 means no citizen is on this thema, and IsAutoExploreCharacter skips
            // those themas.
            data.m_iAECharacterSrl = SubUtill.ParseInt(thema, "aeCharacterSrl");
            data.m_iAECharacterState = SubUtill.ParseInt(thema, "aeCharacterState");
            JsonArrayCollection got = (JsonArrayCollection)thema["challengeRewardGet"];
            // Every challenge reward of the thema is first reset to not got, then marked got if
            // its id appears in challengeRewardGet. Rewards 1, 2 and 3 with got [2] leave only
            // reward 2 got.
            for (int j = 0; j < data.m_lChallengeRewardData.Count; j++)
            {
                data.m_lChallengeRewardData[j].m_isGet = false;
                for (int k = 0; k < got.Count; k++)
                {
                    // Each got entry is parsed as an int from its string form before it is
                    // compared with the reward id.
                    if (int.Parse(got[k].GetValue().ToString()) == data.m_lChallengeRewardData[j].m_iId)
                        data.m_lChallengeRewardData[j].m_isGet = true;
                }
            }
        }
    }
}
