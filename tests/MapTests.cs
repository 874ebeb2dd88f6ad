/*
 * Covers the map select panel, auto explore, challenge rewards, unlock condition lines and the
 * play scene's item and explore rows. The helpers build the panel's stage icons and thema cards
 * under the scene controller, as the scene would place them, then open the panel through the
 * controller. Each test boots with Lobby.Start, so the save edits and the fixed server clock
 * decide locks, stars and claims. Requests are checked through the server's console output after
 * Engine.Step.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Map select, auto explore, challenge rewards, unlock lines and the play scene's rows.</summary>
public class MapTests
{
    /// <summary>
    /// Reads the sprite name of the UISprite on a transform; used for icons, cards and row
    /// backgrounds.
    /// </summary>
    static string Sprite(Transform t) { return t.GetComponent<UISprite>().spriteName; }

    /// <summary>The map select panel with stage icons for maps 1 to 6 and the two thema cards, as the scene places them.</summary>
    static LobbyScene_MapSelectPanel OpenMapSelect()
    {
        // The panel reads its contents from children named Map1 to Map6 and Thema1 to Thema2, each
        // holding the id it shows.
        for (int i = 1; i <= 6; i++)
            Engine.FindOrMake("SceneController/m_pMapSelectPanel/Map" + i).AddComponent<LobbyScene_MapSelectContent>().m_iMapId = i;
        for (int i = 1; i <= 2; i++)
            Engine.FindOrMake("SceneController/m_pMapSelectPanel/Thema" + i).AddComponent<LobbyScene_MapThemaContent>().m_iMapThemaId = i;
        Lobby.Controller.OpenMapSelectPanel();
        return Lobby.Controller.m_pMapSelectPanel.GetComponent<LobbyScene_MapSelectPanel>();
    }

    /// <summary>
    /// Finds a stage icon by the child name the helper gave it.
    /// </summary>
    static Transform Map(LobbyScene_MapSelectPanel panel, int id) { return panel.transform.Find("Map" + id); }

    [Fact]
    public void StageIconsShowLockBossClearStarsAndThePulse()
    {
        // Gold is set to 3000 so the next locked map is affordable and pulses.
        Lobby.Start(save => save["player"]["gold"] = 3000);
        LobbyScene_MapSelectPanel panel = OpenMapSelect();
        Assert.Equal("lobby_map_stage_icon", Sprite(Map(panel, 1)));
        Assert.Equal("lobby_map_boss_clearstage_icon", Sprite(Map(panel, 3)));
        Assert.Equal("lobby_map_lockstage_icon", Sprite(Map(panel, 5)));
        Assert.Equal("lobby_map_boss_lockstage_icon", Sprite(Map(panel, 6)));

        // Five records make three stars; five points are two full stars and a half.
        Transform stars = Map(panel, 1).GetComponent<LobbyScene_MapSelectContent>().m_pChallengeStarGrid.transform;
        // Five records give three star slots: two full stars and a half (5 / 2 = 2.5).
        Assert.Equal(3, stars.childCount);
        Assert.Equal("challenge_star_full", Sprite(stars.GetChild(1).Find("Sprite")));
        Assert.Equal("challenge_star_half", Sprite(stars.GetChild(2).Find("Sprite")));
        // Map 4 has no record, so even its first star sprite stays hidden.
        Assert.False(Map(panel, 4).GetComponent<LobbyScene_MapSelectContent>().m_pChallengeStarGrid.transform.GetChild(0).Find("Sprite").gameObject.activeSelf);

        // Map 5 follows the last open map and the gold is there: it pulses; map 6 does not.
        Engine.Run(0.3f);
        // After 0.3 s of play the pulse has scaled map 5 above 1; map 6 is locked behind it and
        // keeps scale 1.
        Assert.True(Map(panel, 5).localScale.x > 1f);
        Assert.Equal(1f, Map(panel, 6).localScale.x);
        // With one gold less the cost is no longer met, so reopening the panel stops the pulse.
        PlayerManager.GetInst().SetGold(2999);
        panel.OpenPanel();
        Engine.Run(0.3f);
        Assert.Equal(1f, Map(panel, 5).localScale.x);
        // Reopening rebuilds the star grid, so map 5 still has 2 slots instead of a doubled count.
        Assert.Equal(2, Map(panel, 5).GetComponent<LobbyScene_MapSelectContent>().m_pChallengeStarGrid.transform.childCount);   // rebuilt, not added to
    }

    [Fact]
    public void ThemaCardsTraceStartOrNameTheBossMap()
    {
        Lobby.Start();
        LobbyScene_MapSelectPanel panel = OpenMapSelect();
        Transform thema1 = panel.transform.Find("Thema1"), thema2 = panel.transform.Find("Thema2");
        Assert.Equal("mapselect_t1_bg", Sprite(thema1));
        Assert.Equal("lobby_btn_autoyellow", thema1.Find("AutoExploreBtn").GetComponent<UIButton>().normalSprite);
        Assert.Equal("lobby_btn_autored", thema2.Find("AutoExploreBtn").GetComponent<UIButton>().normalSprite);

        // Thema 2 is still locked, so the refusal message shows and no request is sent.
        thema2.GetComponent<LobbyScene_MapThemaContent>().AutoExploreBtn();
        Assert.Equal("지역 6의 테마 2 클리어 후 자동 탐사가 가능합니다", Lobby.OkText());

        thema1.GetComponent<LobbyScene_MapThemaContent>().AutoExploreBtn();
        Engine.Step();
        // Thema 1 already has an explorer, character 104, so the button sends an update in mode 1
        // and the panel stays open.
        Assert.Contains("server: autoexplore/update {\"list\":[{\"characterSrl\":104,\"themaId\":1}],\"mode\":1}", Lobby.Output.ToString());
        Assert.True(panel.gameObject.activeSelf);

        // With no explorer set, the same button switches to the citizen list so one can be picked.
        MapManager.GetInst().GetMapThemaData(1).m_iAECharacterSrl = 0;
        thema1.GetComponent<LobbyScene_MapThemaContent>().AutoExploreBtn();
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(Lobby.Controller.m_pAutoExploreCitizenListPanel.activeSelf);
    }

    [Fact]
    public void ChallengeRewardRowsGreyClaimAndRefresh()
    {
        // The save gives thema 1 four stars, which the rows compare with each reward's goal.
        Lobby.Start(save => save["themas"][0]["star"] = 4);
        LobbyScene_MapSelectPanel panel = OpenMapSelect();
        panel.transform.Find("Thema1").GetComponent<LobbyScene_MapThemaContent>().ChallengeRewardBtn();
        Transform rows = panel.m_pChallengeRewardPanel.transform.Find("Grid");
        Assert.Equal("4", Lobby.Text(panel.m_pChallengeRewardPanel.transform, "StarCount"));
        Assert.Equal("challenge_btn_blue", rows.GetChild(0).Find("GetBtn").GetComponent<UIButton>().normalSprite);   // taken
        Assert.True(rows.GetChild(1).Find("GetBtn").GetComponent<BoxCollider>().enabled);                               // 4 of 4
        // A goal of 6 is above 4 stars, so the button's collider is disabled and cannot be
        // pressed.
        Assert.False(rows.GetChild(2).Find("GetBtn").GetComponent<BoxCollider>().enabled);                              // 4 of 6
        Assert.Equal("상자 1", Lobby.Text(rows.GetChild(2), "Label"));

        rows.GetChild(1).GetComponent<LobbyScene_ChallengeRewardContent>().GetReward();
        Engine.Step();
        Assert.Equal("challenge_btn_blue", rows.GetChild(1).Find("GetBtn").GetComponent<UIButton>().normalSprite);
        // Rubies start at 40, so 40 + 20 = 60.
        Assert.Equal(60, PlayerManager.GetInst().GetRuby());                    // its 20 rubies

        // A second claim of the same reward is refused.
        MapManager.GetInst().GetMapThemaData(1).m_lChallengeRewardData[1].m_isGet = false;
        rows.GetChild(1).GetComponent<LobbyScene_ChallengeRewardContent>().GetReward();
        Engine.Step();
        Assert.Equal("서버 오류 (3)", Lobby.OkText());
        Assert.Equal(60, PlayerManager.GetInst().GetRuby());
    }

    [Fact]
    public void UnlockLinesCountEachTypeAgainstItsGoal()
    {
        // Every character is set to job 1, so the job-2 line below finds none.
        Lobby.Start(save => { foreach (JsonNode c in save["characters"].AsArray()) c["jobId"] = 1; });
        LobbyScene_MapUnlockConditionContent line = Engine.FindOrMake("SceneController/Unlock").AddComponent<LobbyScene_MapUnlockConditionContent>();
        // Init takes a condition id and writes the goal and the current count into the label; the
        // check mark shows when the count reaches the goal.
        line.Init(1);                                   // 3 unlocked floors of 2
        Assert.Equal("전체 층 2개 해금 (3/2)", line.GetComponent<UILabel>().text);
        Assert.True(line.transform.Find("Check").gameObject.activeSelf);
        line.Init(2);                                   // 3 upgrades of 3
        Assert.True(line.transform.Find("Check").gameObject.activeSelf);
        line.Init(3);                                   // 4 missions of 5
        Assert.Equal("미션 5개 완료 (4/5)", line.GetComponent<UILabel>().text);
        Assert.False(line.transform.Find("Check").gameObject.activeSelf);
        line.Init(4);                                   // no citizen of job 2
        Assert.Equal("직업 2 시민 2명 (0/2)", line.GetComponent<UILabel>().text);
        Assert.False(line.transform.Find("Check").gameObject.activeSelf);
    }

    [Fact]
    public void TheAutoExploreListShowsAThemaARowAndItsButtons()
    {
        Lobby.Start();
        // The list shows one row per thema, colored like the thema cards: yellow for thema 1, red
        // for thema 2.
        Lobby.Controller.OpenAutoExploreListPanel();
        Transform grid = Lobby.Controller.m_pAutoExploreListPanel.transform.Find("Grid");
        Assert.Equal(2, grid.childCount);
        Assert.Equal("auto_content_yellow_btn", grid.GetChild(0).Find("InfoBtn").GetComponent<UIButton>().normalSprite);
        Assert.Equal("auto_content_red_btn", grid.GetChild(1).Find("InfoBtn").GetComponent<UIButton>().normalSprite);

        grid.GetChild(1).GetComponent<LobbyScene_AutoExploreListContent>().AutoExploreBtn();
        Assert.Equal("지역 6의 테마 2 클리어 후 자동 탐사가 가능합니다", Lobby.OkText());
        grid.GetChild(0).GetComponent<LobbyScene_AutoExploreListContent>().AutoExploreBtn();
        Engine.Step();
        // The list's button sends the same update as the thema card, but in mode 2, and the list
        // stays open.
        Assert.Contains("\"mode\":2}", Lobby.Output.ToString());
        Assert.True(Lobby.Controller.m_pAutoExploreListPanel.activeSelf);
    }

    [Fact]
    public void PlaySceneRowsShowItemsAndExploreInfo()
    {
        Lobby.Start();
        PlayScene_ItemContent row = Engine.FindOrMake("SceneController/ItemRow").AddComponent<PlayScene_ItemContent>();
        // Item 32 has Legend rarity, so its row uses the uniq box sprite.
        row.InitContent(32, 2);
        Assert.Equal("[ 아이템 32 ]", Lobby.Text(row.transform, "Name"));
        Assert.Equal("120", Lobby.Text(row.transform, "Gold"));
        Assert.Equal("lobby_content_box_small_uniq", Sprite(row.transform));          // Legend
        Assert.Equal("inven_pet_tank", Sprite(row.transform.Find("ItemImg/Img")));
        // The first three stats are listed one per line in the first label, and the rest are
        // joined by slashes in the second.
        Assert.Equal(": 40\n: 0.8\n: 6.5", Lobby.Text(row.transform, "AbilityValue1"));     // three stats, then the rest
        Assert.Equal(": 유도/폭발/넉백", Lobby.Text(row.transform, "AbilityValue2"));
        // An item counts as collected when its owner is held, which is why Oona's bot shows no new
        // mark.
        Assert.False(row.transform.Find("NewAlram").gameObject.activeSelf);           // the bot of Oona, held: collected
        row.InitContent(22, 1);
        Assert.True(row.transform.Find("NewAlram").gameObject.activeSelf);            // never held: new
        row.InitContent(2, 1);
        Assert.Equal("lobby_content_box_small_rare", Sprite(row.transform));          // Unique
        Assert.False(row.transform.Find("NewAlram").gameObject.activeSelf);           // held: collected
        // Item 51 is a random box, so the price is hidden and the random box icon is shown.
        row.InitContent(51, 1);
        Assert.False(row.transform.Find("Gold").gameObject.activeSelf);
        Assert.Equal("lobby_icon_randombox", Sprite(row.transform.Find("ItemImg/Img")));

        PlayScene_ExploreInfoContent info = Engine.FindOrMake("SceneController/InfoRow").AddComponent<PlayScene_ExploreInfoContent>();
        // An item row shows that item's icon, a gold row switches the sprite to the lobby atlas,
        // and a normal row hides the sprite.
        info.Init("found", PlayScene_ExploreInfoContent.Type.Item, 11);
        Assert.Equal("inven_jacket", Sprite(info.transform.Find("Sprite")));
        info.Init("gold", PlayScene_ExploreInfoContent.Type.Gold);
        Assert.Same(info.m_pLobbyAtlas, info.transform.Find("Sprite").GetComponent<UISprite>().atlas);
        info.Init("text", PlayScene_ExploreInfoContent.Type.Normal);
        Assert.False(info.transform.Find("Sprite").gameObject.activeSelf);
    }
}
