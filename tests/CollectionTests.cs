/*
 * Drives the collection event popup and the collection reward panel through the lobby controller,
 * then checks what their rows show and what their buttons send. Each test boots a fresh lobby with
 * Lobby.Start and edits the sample save first. That gives it its own server state and the fixed
 * clock of 1800000000. Engine.Step lets a pending server answer land before the next assertion.
 * Other tests call CollectionEventManager and CollectionRewardManager directly to pin parsing
 * rules: unknown serials are ignored, a claim sets the count, emptied item entries are removed,
 * and server records are keyed by id.
 */
using System.Text.Json.Nodes;
using ChemiJson;
using UnityEngine;
using Xunit;

/// <summary>Collection events and collection rewards through the lobby, and the rules they rest on.</summary>
public class CollectionTests
{
    /// <summary>
    /// Casts the parse result to an array, so text whose top level is not an array fails here with
    /// an InvalidCastException rather than inside the manager.
    /// </summary>
    static JsonArrayCollection Json(string text) { return (JsonArrayCollection)new JsonTextParser().Parse(text); }

    /// <summary>
    /// Opens the popup the way the lobby button does and returns the panel field the controller
    /// fills, so each test reads the same instance the controller drew.
    /// </summary>
    static CollectionEventPanel OpenEvents()
    {
        Lobby.Controller.OpenCollectionEventPanel();
        return Lobby.Controller.m_pCollectionEventPanel;
    }

    [Fact]
    public void TheEventPopupShowsATitleRowPerTitleAndHidesTypeOneEventsThatAreOver()
    {
        // The edit runs before the save is written, so the server boots already holding event 1 at
        // its full count.
        Lobby.Start(save => save["eventCounts"][0]["eventCounter"] = 3);   // event 1 is full
        Transform table = OpenEvents().transform.Find("Scroll View/Table");
        // The table holds title rows and event rows together, with each event row placed under its
        // title row, which is why children are read by index.
        Assert.Equal(5, table.childCount);                                 // two titles, three events
        Assert.False(table.GetChild(1).gameObject.activeSelf);            // full
        Assert.False(table.GetChild(2).gameObject.activeSelf);            // over
        Assert.False(table.GetChild(0).gameObject.activeSelf);            // its title has no row left
        Assert.True(table.GetChild(4).gameObject.activeSelf);             // a repeating event stays
        // Even with the repeating event still shown, its saved count belongs to an earlier cycle,
        // so the row shows 0 rather than the saved number.
        Assert.Equal("0/0", Lobby.Text(table.GetChild(4), "Label_Count"));      // a stale cycle's count is dropped
        Assert.True(Lobby.Controller.m_pCollectionEventBtn.activeSelf);

        // With the third event removed and the first one's end changed, no event remains: the
        // lobby button hides and the empty-state background shows instead of rows.
        Lobby.Start(save => { save["events"].AsArray().RemoveAt(2); save["events"][0]["eventEnd"] = 1700000001; });
        OpenEvents();
        Assert.False(Lobby.Controller.m_pCollectionEventBtn.activeSelf);
        Assert.True(Lobby.Controller.m_pCollectionEventPanel.transform.Find("BackGround/RemainNull").gameObject.activeSelf);
    }

    [Fact]
    public void TitleTimersCountDownAndACycleBoundaryResetsTheCount()
    {
        Lobby.Start(save =>
        {
            // The start is 5 s before the fixed clock, so a 10 s cycle has about 5 s left at boot;
            // the range 2 to 5 absorbs the time the boot and the first step spend.
            save["events"][2]["eventStart"] = 1800000000 - 5;    // a 10 s cycle, about 4 s left
            save["events"][2]["eventEnd"] = 10;
        });
        Transform table = OpenEvents().transform.Find("Scroll View/Table");
        Engine.Step();
        CollectionEventManager.EventItem ev = CollectionEventManager.Instance.GetEventList()[2];
        Assert.InRange(CollectionEventManager.Instance.CheckEventCycleRemain(ev), 2, 5);
        // The label must match the manager's own remaining time, formatted by SubUtill, so the
        // timer text and the cycle check agree.
        Assert.Equal(SubUtill.GetStringTimeBySecond(CollectionEventManager.Instance.CheckEventCycleRemain(ev)), Lobby.Text(table.GetChild(3), "Label_RemainTimeValue"));
        Assert.Equal("2/0", Lobby.Text(table.GetChild(4), "Label_Count"));
        // Six seconds is more than the time left, so exactly one boundary passes: eventCycle
        // becomes 1 and the count drops to zero.
        Engine.Run(6f);
        Assert.Equal(1, ev.eventCycle);
        Assert.Equal("0/0", Lobby.Text(table.GetChild(4), "Label_Count"));

        // A tick that lands past the next boundary second still resets the count.
        ev.currentCount = 2;
        // Moving the server time a full cycle ahead skips the boundary second itself; the next
        // tick must still see the new cycle (2) and clear the count.
        SubUtill.SetServerTime(SubUtill.GetServerTime() + 10);
        Engine.Run(1.5f);
        Assert.Equal(2, ev.eventCycle);
        Assert.Equal("0/0", Lobby.Text(table.GetChild(4), "Label_Count"));
    }

    [Fact]
    public void AClaimSendsTheEventAndTheAnswerTakesTheItems()
    {
        Lobby.Start(save => save["items"][5]["cnt"] = 1);
        Transform row = OpenEvents().transform.Find("Scroll View/Table").GetChild(1);
        // The row shows the held count over the needed count, so after one claim of 2 the held 5
        // becomes 3.
        Assert.Equal("5/2", Lobby.Text(row, "NeedItem0/Count"));
        row.GetComponent<CollectionEventContent>().OnClick_Claim();
        Engine.Step();
        // The lobby starts with 40 rubies in these tests, so 40 + 20 = 60 shows the event's reward
        // was added once.
        Assert.Equal(60, PlayerManager.GetInst().GetRuby());                    // the event's 20 rubies
        Assert.Equal("3/2", Lobby.Text(row, "NeedItem0/Count"));
        Assert.Equal("2/3", Lobby.Text(row, "Label_Count"));
        Assert.DoesNotContain(InventoryManager.GetInst().m_lItemInventory, i => i.m_iId == 41);   // its only seed was used

        // With the first saved item cut to one, the claim stops in the client: the output holds no
        // event/collect request at all.
        Lobby.Start(save => save["items"][0]["cnt"] = 1);
        OpenEvents().transform.Find("Scroll View/Table").GetChild(1).GetComponent<CollectionEventContent>().OnClick_Claim();
        Engine.Step();
        Assert.DoesNotContain("event/collect", Lobby.Output.ToString());

        // A repeating event at its cap this cycle (2/2) cannot be claimed.
        Lobby.Start(save => { save["events"][2]["eventCounter"] = 2; save["eventCounts"][1]["eventCycle"] = 165; });
        // Row 4 is the repeating event under the second title, as in the first test.
        row = OpenEvents().transform.Find("Scroll View/Table").GetChild(4);
        Assert.Equal("2/2", Lobby.Text(row, "Label_Count"));
        Assert.Equal("btn_collect_off", row.Find("Button_Claim").GetComponent<UIButton>().normalSprite);
        row.GetComponent<CollectionEventContent>().OnClick_Claim();
        Engine.Step();
        Assert.DoesNotContain("event/collect", Lobby.Output.ToString());
    }

    [Fact]
    public void CollectionCardsShowLooksStatsAndClaimsAndClaimsReachTheServer()
    {
        // The first collection record is given a claim list with one entry before boot.
        Lobby.Start(save => save["collections"][0]["characterReward"] = new JsonArray(3));
        Lobby.Controller.OpenCollectionRewardPanel();
        Engine.Step();
        Transform table = Lobby.Controller.m_pCollectionRewardPanel.transform.Find("Scroll View/Table");
        Transform thema2 = table.GetChild(1);
        Assert.Equal("컬렉션 2  (0/3)", Lobby.Text(thema2, "Title/Label_Title"));
        Transform oona = thema2.Find("BG/Grid").GetChild(0);
        Assert.Equal("Oona", Lobby.Text(oona, "Label_Name"));
        // The last argument is the precision, so the slider fill is compared to three decimals.
        Assert.Equal(0.65f, oona.Find("AbilityGrid/Con/Slider").GetComponent<UISprite>().fillAmount, 3);
        Assert.False(oona.Find("Block").gameObject.activeSelf);           // Oona is held: collected
        Assert.True(thema2.Find("BG/Grid").GetChild(1).Find("Block").gameObject.activeSelf);

        // The theme's reward is refused until every character is claimed.
        thema2.GetComponent<CollectionRewardContent>().OnClick_Recive();
        Assert.Equal("보상 조건을 만족하지 않았습니다", Lobby.OkText());

        // Claiming a held character sends the reward request; after the step the rubies rise from
        // 40 to 70 and the title count reaches 1 of 3.
        oona.GetComponent<CollectionRewardCharacterContent>().OnClick_Reward();
        Engine.Step();
        Assert.Equal(70, PlayerManager.GetInst().GetRuby());                    // Oona's 30 rubies
        Assert.Equal("컬렉션 2  (1/3)", Lobby.Text(thema2, "Title/Label_Title"));
        Assert.True(oona.Find("Button_Complete").gameObject.activeSelf);

        // Theme 1 with its one record: claimed once, then refused as already claimed.
        Transform thema1 = table.GetChild(0);
        // The server save and the client list are both given the claimed characters, so the server
        // accepts the theme claim and the panel sees it as complete; Refersh then redraws the
        // cards from the list.
        Lobby.Server.Save["collections"][0]["characterReward"] = new JsonArray(1, 2);
        CollectionRewardManager.Instance.list_ServerData[0].characterReward.Add(1);
        CollectionRewardManager.Instance.list_ServerData[0].characterReward.Add(2);
        Lobby.Controller.m_pCollectionRewardPanel.Refersh();
        thema1.GetComponent<CollectionRewardContent>().OnClick_Recive();
        Engine.Step();
        // Rubies were 70 after Oona's claim, so 70 + 50 = 120 is the theme reward paid once.
        Assert.Equal(120, PlayerManager.GetInst().GetRuby());                   // the theme's 50 rubies
        Assert.Equal("완료", Lobby.Text(thema1, "BG/ResiveButton/Label"));
        // No step runs here: the second press is refused in the client from the completed state
        // alone.
        thema1.GetComponent<CollectionRewardContent>().OnClick_Recive();
        Assert.Equal("이미 받은 보상입니다", Lobby.OkText());
    }

    [Fact]
    public void ThePreviewDressesTheSkeleton()
    {
        Lobby.Start();
        Lobby.Controller.characterExplainPanel.Show(2);
        Transform panel = Lobby.Controller.characterExplainPanel.transform;
        Assert.Equal("shop_gacha_bg_rare", panel.Find("Character/RewardBack").GetComponent<UISprite>().spriteName);
        Spine.Skeleton skeleton = panel.Find("Character/CitizenSpine").GetComponent<Spine.Unity.SkeletonAnimation>().skeleton;
        Assert.Equal("citizen_man_skin2", skeleton.Skin.Name);
        Assert.Equal("hair_2001", skeleton.Attachments["hair"]);
        Assert.Equal("face_2_happy", skeleton.Attachments["face"]);
        Assert.Equal("gasmask", skeleton.Attachments["mask"]);
        Assert.Equal("armor", skeleton.Attachments["suit"]);
        Assert.Equal("drone", skeleton.Attachments["bot"]);
        Lobby.Controller.characterExplainPanel.Show(1);                     // Mira has no bot
        Assert.False(skeleton.Attachments.ContainsKey("bot"));
    }

    [Fact]
    public void EventParsingRules()
    {
        Lobby.Start();
        CollectionEventManager cem = CollectionEventManager.Instance;
        // A type-2 event that started 10 s before the server time, needing 2 of item 2 and paying
        // 5.
        string one = "[{\"eventSrl\":9,\"eventTitle\":\"T\",\"eventStart\":" + (SubUtill.GetServerTime() - 10) + ",\"eventEnd\":4,\"eventCounter\":0,\"eventType\":2,"
            + "\"eventReward\":{\"type\":1,\"refId\":0,\"ref\":5},\"eventItem\":[{\"id\":2,\"cnt\":2}]}]";
        cem.Init();
        cem.ParseEvent(Json(one));
        // Counts are matched to events by eventSrl, so a count for serial 77 finds no event and
        // leaves event 9 at 0.
        cem.ParseEventCount_Json(Json("[{\"eventSrl\":77,\"eventCounter\":5,\"eventCycle\":0}]"));   // unknown srl: ignored
        Assert.Equal(0, cem.GetEventList()[0].currentCount);

        // A type-1 event with an end after the fixed clock and no maximum still counts as
        // remaining, even at 50 claims.
        cem.GetEventList()[0].eventType = 1;                                // maxCount 0: never full
        cem.GetEventList()[0].endTime = 1900000000;
        cem.GetEventList()[0].currentCount = 50;
        Assert.Equal(1, cem.RemainEventCount());

        // A claim takes the needed items; an emptied entry leaves the inventory.
        cem.ParseCollectionReward(9, 1, 0);
        Assert.DoesNotContain(InventoryManager.GetInst().m_lItemInventory, i => i.m_iId == 2);
        Assert.Equal(1, cem.GetEventList()[0].currentCount);
    }

    [Fact]
    public void ManagersPlacedInTheSceneAreTheInstancesThePanelsRead()
    {
        Lobby.Start();
        CollectionRewardManager.ThemaData thema = CollectionRewardManager.Instance.list_ThemaData[1];
        // The object is made inactive so both components exist and the list is filled before Unity
        // runs their Awake on SetActive(true), as happens for objects placed in a scene.
        GameObject placed = new GameObject("Managers");
        placed.SetActive(false);
        CollectionRewardManager rewards = placed.AddComponent<CollectionRewardManager>();
        rewards.list_ThemaData.Add(thema);                                  // as the inspector fills it
        CollectionEventManager events = placed.AddComponent<CollectionEventManager>();
        placed.SetActive(true);
        Assert.Same(rewards, CollectionRewardManager.Instance);
        Assert.Same(events, CollectionEventManager.Instance);
        Lobby.Controller.OpenCollectionRewardPanel();
        // The panel builds one card per theme in the active manager's list, and the placed manager
        // holds only one.
        Assert.Equal(1, Lobby.Controller.m_pCollectionRewardPanel.transform.Find("Scroll View/Table").childCount);
    }

    [Fact]
    public void ParseServerDataOneReplacesTheRecordOfItsId()
    {
        Lobby.Start();
        CollectionRewardManager crm = CollectionRewardManager.Instance;
        // After boot the list holds one record with id 1, so a new record with the same id
        // replaces it and the count stays at one.
        crm.ParseServerDataOne((JsonObjectCollection)new JsonTextParser().Parse("{\"srl\":5,\"id\":1,\"rewardComplete\":1,\"characterReward\":[1,2]}"));
        Assert.Single(crm.list_ServerData);
        Assert.Equal(5, crm.list_ServerData[0].srl);
        // A different id adds a record instead of replacing one.
        crm.ParseServerDataOne((JsonObjectCollection)new JsonTextParser().Parse("{\"srl\":6,\"id\":2,\"rewardComplete\":0,\"characterReward\":[]}"));
        Assert.Equal(2, crm.list_ServerData.Count);
    }
}
