/*
 * Drives the lobby's shop, reward parsing, prepare-buff slots, produced-item panel and PvP reward
 * rows through the live scene objects, asserting on labels, sprites and manager state. Each test
 * begins with Lobby.Start, sometimes editing the save first, and then acts only through panel and
 * controller methods. Engine.Step or Engine.Run advances frames so that server answers and timers
 * have landed before the asserts read anything. The class holds no fields, but within a test the
 * steps depend on their order, since later asserts count on the gold, rubies and buffs left by
 * earlier steps.
 */
using ChemiJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The shop, purchases, rewards, prepare buffs and the item rows.</summary>
public class ShopTests
{

    /// <summary>
    /// Opens the market through the lobby controller and returns the grid whose children are the
    /// product cards; the tests address cards by child index, so they depend on the order in which
    /// the panel fills the grid.
    /// </summary>
    static Transform OpenShop()
    {
        Lobby.Controller.OpenMarketPanel();
        return Lobby.Controller.m_pMarketPanel.GetComponent<LobbyScene_MarketPanel>().m_pMarketGrid.transform;
    }

    [Fact]
    public void TheShopShowsEntriesOnSaleAndHidesATimedOneAtItsEnd()
    {
        Lobby.Start();
        // Entry 5's m_iProductTypeValue1 is set two seconds past server time, and the test treats
        // that value as the sale's end, so the card is shown now and gone after three seconds.
        MarketManager.GetInst().GetMarketSaleData(5).m_iProductTypeValue1 = SubUtill.GetServerTime() + 2;
        Transform grid = OpenShop();
        Assert.Equal(5, grid.childCount);                  // entry 6 ended long ago
        Transform card = grid.GetChild(0);
        Assert.Equal("shop_contents_bg_uniq", card.GetComponent<UISprite>().spriteName);
        // The first card is priced as an in-app purchase, while cards 2 and 3 show ruby and gold
        // prices, which covers each price label the cards use.
        Assert.Equal("₩5,900", Lobby.Text(card, "InAppPrice"));
        Assert.True(card.Find("Hot").gameObject.activeSelf);
        Assert.Equal("한 번만 구매할 수 있습니다", Lobby.Text(card, "Warning"));   // type 2 before the ad-skip line
        Assert.Equal("+10", Lobby.Text(grid.GetChild(1), "Bonus/Bonus"));
        Assert.Equal("50", Lobby.Text(grid.GetChild(2), "RubyPrice"));
        Assert.False(grid.GetChild(2).Find("Warning").gameObject.activeSelf);
        Assert.Equal("1000", Lobby.Text(grid.GetChild(3), "GoldPrice"));

        // Three seconds passes the two-second end, so the grid drops from 5 cards to 4 without
        // being reopened.
        Engine.Run(3f);
        Assert.Equal(4, grid.childCount);
    }

    [Fact]
    public void ACardsPurchasePathsAndTheServersAnswer()
    {
        // Starting with 100 rubies pays for exactly two 50-ruby purchases of card 2, so a third
        // attempt later in this test has to fail.
        Lobby.Start(save => save["player"]["ruby"] = 100);
        Transform grid = OpenShop();
        UI_FeedbackPanel feedback = Lobby.Controller.m_pFeedBackPanel;

        grid.GetChild(2).GetComponent<LobbyScene_MarketNormalContent>().SelectProduct();
        Assert.Equal("루비 50로 상품 3을 구매할까요?", Lobby.Text(feedback.m_pOkCancelPanel.transform, "Label"));
        feedback.m_pOkCancelPanel.OkBtn();
        // Engine.Step lets the server's answer be applied, so the labels read below reflect the
        // purchase.
        Engine.Step();
        Assert.Equal("50", Lobby.Controller.m_pRubyLabel.text);                // 50 rubies for 3000 gold
        // Gold starts at 1500 in this save, as the reward test also shows, and 1500 + 3000 gives
        // 4500.
        Assert.Equal("4500", Lobby.Controller.m_pGoldLabel.text);
        Transform result = Lobby.Controller.m_pRewardResultPanel.GetComponent<LobbyScene_RewardResultPanel>().m_pRewardGrid.transform;
        Assert.Equal("x 3000", Lobby.Text(result.GetChild(0), "Count"));

        grid.GetChild(3).GetComponent<LobbyScene_MarketNormalContent>().SelectProduct();
        feedback.m_pOkCancelPanel.OkBtn();
        Engine.Step();
        // 4500 gold from the first purchase, less the 1000 this card costs, leaves 3500.
        Assert.Equal(3500, PlayerManager.GetInst().GetGold());                  // 1000 gold for 5 of buff 2
        Assert.Equal(5, BuffManager.GetInst().GetPrepareBuff(2).m_iCount);

        // Reward type 5 names the product in the feedback popup.
        grid.GetChild(4).GetComponent<LobbyScene_MarketNormalContent>().SelectProduct();
        // The image popup is read at once, with no confirmation and no Engine.Step, so this reward
        // type shows its popup before any server call completes.
        Assert.Equal("상품 5", Lobby.Text(feedback.m_pImgOkPanel.transform, "Label"));

        // Too few rubies: the server refuses and the refusal is shown.
        grid.GetChild(2).GetComponent<LobbyScene_MarketNormalContent>().SelectProduct();
        feedback.m_pOkCancelPanel.OkBtn();
        // Both confirmations are sent before any Engine.Step, while the client still shows 50
        // rubies; one purchase spends the last 50 and the other is refused with code 2.
        grid.GetChild(2).GetComponent<LobbyScene_MarketNormalContent>().SelectProduct();
        feedback.m_pOkCancelPanel.OkBtn();
        Engine.Step();
        Assert.Equal("서버 오류 (2)", Lobby.OkText());
        Assert.Equal(0, PlayerManager.GetInst().GetRuby());

        // In the play scene, which has no lobby controller, reward type 5 opens the play scene's popup.
        SceneManager.Register("PlayScene", () => Host.BuildScene(typeof(PlayScene_Controller)));
        // The play scene has to be registered with a builder before it can load, and Engine.Step
        // finishes the load before the shop is built in it.
        SceneManager.LoadScene("PlayScene");
        Engine.Step();
        LobbyScene_MarketPanel shop = Engine.FindOrMake("SceneController/Shop").AddComponent<LobbyScene_MarketPanel>();
        // OpenPanel fills m_pMarketGrid, so it must run before the grid's children are indexed.
        shop.OpenPanel();
        shop.m_pMarketGrid.transform.GetChild(4).GetComponent<LobbyScene_MarketNormalContent>().SelectProduct();
        Assert.Equal("상품 5", Lobby.Text(GameObject.Find("SceneController").GetComponent<PlayScene_Controller>().m_pFeedBackPanel.m_pImgOkPanel.transform, "Label"));
    }

    /// <summary>
    /// Parses JSON text and casts the result to an array; every text passed in has an array at its
    /// top level.
    /// </summary>
    static JsonArrayCollection Json(string text) { return (JsonArrayCollection)new JsonTextParser().Parse(text); }

    [Fact]
    public void RewardsOfEachTypeReachTheirManagersAndAMalformedOneStopsTheParse()
    {
        Lobby.Start();
        RewardManager rm = RewardManager.GetInst();
        string character = "{\"srl\":300,\"namedId\":2,\"name\":\"Bram\",\"grade\":2,\"jobId\":2,\"rareType\":2,\"sexType\":1,\"skinColorId\":2,\"hairId\":2,\"faceId\":2,"
            + "\"pollutionLevel\":0,\"str\":1,\"dex\":1,\"con\":1,\"luck\":1,\"exp\":0,\"hp\":1,\"rp\":1,\"dp\":1,\"happiness\":1,\"desireId\":0,\"exploreWaitType\":0,\"equipItems\":[]}";
        // Five rewards of types 1, 3, 6, 7 and 99; the type 6 entry carries a full character
        // object as its ref.
        rm.ParseRewardData(Json("[{\"type\":1,\"refId\":0,\"ref\":100},{\"type\":3,\"refId\":2,\"ref\":4},{\"type\":6,\"refId\":0,\"ref\":" + character
            + "},{\"type\":7,\"refId\":32,\"ref\":2},{\"type\":99,\"refId\":0,\"ref\":1}]"));
        // All five entries are kept in the list, including the type 99 entry.
        Assert.Equal(5, rm.m_lParseRewardDataList.Count);
        Assert.Equal(1500, PlayerManager.GetInst().GetGold());                  // gold is the server's to give
        Assert.Equal(4, BuffManager.GetInst().GetPrepareBuff(2).m_iCount);
        // The character from the type 6 reward is added to the wait list and lands at index 3.
        Assert.Equal("Bram", PlayerManager.GetInst().m_lWaitCharacterList[3].m_pData.m_strName);
        Assert.Equal(2, InventoryManager.GetInst().m_lItemInventory.Find(i => i.m_iId == 32).m_iCount);
        // Granting the named character does not mark it collected yet.
        Assert.False(CharacterManager.GetInst().GetCitizenNamedData(2).m_isCollect);

        // Collection marking waits for the reward result's close.
        Lobby.Controller.OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.Normal, LobbyScene_RewardResultPanel.BoxType.Default);
        // The result panel shows one row for each of the five parsed rewards.
        Assert.Equal(5, Lobby.Controller.m_pRewardResultPanel.GetComponent<LobbyScene_RewardResultPanel>().m_pRewardGrid.transform.childCount);
        Lobby.Controller.m_pRewardResultPanel.GetComponent<LobbyScene_RewardResultPanel>().ClosePanel();
        Assert.True(CharacterManager.GetInst().GetCitizenNamedData(2).m_isCollect);
        Assert.True(ItemManager.GetInst().GetItemData(12).m_isCollect);          // Bram's suit
        Assert.True(ItemManager.GetInst().GetItemData(32).m_isCollect);

        // The second entry's ref is the string "x" where a number is expected, so the parse throws
        // after handling the first entry.
        Assert.Throws<System.FormatException>(() => rm.ParseRewardData(Json("[{\"type\":3,\"refId\":1,\"ref\":1},{\"type\":7,\"refId\":1,\"ref\":\"x\"}]")));
        // One entry where there were five shows that each parse starts a fresh list rather than
        // adding to the previous one.
        Assert.Single(rm.m_lParseRewardDataList);
        Assert.Equal(3, BuffManager.GetInst().GetPrepareBuff(1).m_iCount);      // the entry before it was granted
    }

    [Fact]
    public void APvPRankTakesTheFirstRowAtOrAboveIt()
    {
        Lobby.Start();
        Assert.Equal(10, RewardManager.GetInst().GetPvPRewardData(10).m_iRank);
        // Rank 11 gets the row for rank 50, so no row lies between 11 and 49 and the lookup moves
        // up to the next one.
        Assert.Equal(50, RewardManager.GetInst().GetPvPRewardData(11).m_iRank);
    }

    [Fact]
    public void PrepareBuffSlotsToggleAndAnEmptyOnePlaysTheAd()
    {
        Lobby.Start();
        LobbyScene_Controller lobby = Lobby.Controller;
        // A character is selected before the info panel opens, since the panel is built for
        // m_pSelectCharacter.
        lobby.m_pSelectCharacter = PlayerManager.GetInst().m_lCharacterList[0];
        lobby.OpenCitizenInfoPanel(LobbyScene_CitizenInfoPanel.PanelState.Normal);
        Transform explore = lobby.m_pCitizenInfoPanel.GetComponent<LobbyScene_CitizenInfoPanel>().m_pExploreBack.transform;
        Transform full = explore.Find("PrepareBuff0"), empty = explore.Find("PrepareBuff1");
        Assert.Equal("prepare_buff_1", full.GetComponent<UIButton>().normalSprite);
        Assert.Equal("X 2", Lobby.Text(full, "Count"));
        Assert.False(full.Find("Ad").gameObject.activeSelf);
        // A slot with no buffs shows the ad mark, and a slot that holds buffs hides it.
        Assert.True(empty.Find("Ad").gameObject.activeSelf);

        // The slot is moved to x = 40 so the test can check that the explanation pointer follows
        // the selected slot.
        full.localPosition = new Vector3(40f, 0f, 0f);
        full.GetComponent<LobbyScene_PrepareBuffContent>().Select();
        Assert.True(full.Find("Select").gameObject.activeSelf);
        Assert.Equal(40f, explore.Find("PrepareBuffExplain/Point").localPosition.x);
        Assert.Equal("준비 버프 1", Lobby.Text(explore, "PrepareBuffExplain/Name"));
        // Selecting the same slot again turns the selection off.
        full.GetComponent<LobbyScene_PrepareBuffContent>().Select();
        Assert.False(full.Find("Select").gameObject.activeSelf);

        empty.GetComponent<LobbyScene_PrepareBuffContent>().Select();
        Assert.Equal("광고를 보고 준비 버프 2을 받을까요?", Lobby.Text(lobby.m_pFeedBackPanel.m_pOkCancelPanel.transform, "Label"));
        lobby.m_pFeedBackPanel.m_pOkCancelPanel.OkBtn();
        Engine.Step();
        Assert.Equal(1, BuffManager.GetInst().GetPrepareBuff(2).m_iCount);
        lobby.OpenCitizenInfoPanel(LobbyScene_CitizenInfoPanel.PanelState.Normal);
        // The count label is read after reopening the panel, which is how the test refreshes the
        // slots after the ad grants one buff.
        Assert.Equal("X 1", Lobby.Text(empty, "Count"));
    }

    [Fact]
    public void TheProducedItemShowsItsFrameSpriteStatsAndNewMarkOnce()
    {
        Lobby.Start();
        // Item 12 is the suit counted as collected in the reward test, so its new mark stays
        // hidden.
        Lobby.Controller.OpenProductItemResultPanel(12);
        LobbyScene_ProductItemResultPanel panel = Lobby.Controller.m_pProductItemResultPanel.GetComponent<LobbyScene_ProductItemResultPanel>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("lobby_content_profilebox_uniq", panel.transform.Find("ItemImg").GetComponent<UISprite>().spriteName);
        Assert.Equal("inven_armor", panel.transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName);
        Assert.Same(Lobby.Controller.m_pInvenAtlas, panel.transform.Find("ItemImg/Img").GetComponent<UISprite>().atlas);
        Assert.Equal(": 20\n: 10\n: 5\n: 2\n: 10\n", Lobby.Text(panel.transform, "AbilityValue"));
        Assert.False(panel.transform.Find("NewAlram").gameObject.activeSelf);    // the suit of Oona, held: collected
        panel.OpenPanel(22);
        Assert.True(panel.transform.Find("NewAlram").gameObject.activeSelf);
        // Closing the panel marks item 22 collected, so the new mark does not show when it is
        // opened a second time.
        panel.ClosePanel();
        panel.OpenPanel(22);
        Assert.False(panel.transform.Find("NewAlram").gameObject.activeSelf);

        panel.OpenPanel(1);
        // Item 1 draws from the item atlas, while item 12 draws from the inventory atlas.
        Assert.Same(Lobby.Controller.m_pItemAtlas, panel.transform.Find("ItemImg/Img").GetComponent<UISprite>().atlas);
        Assert.Equal("item_can", panel.transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void PvPRewardRowsShowEachKind()
    {
        Lobby.Start();
        LobbyScene_PvPRewardContent row = Engine.FindOrMake("SceneController/PvPReward").AddComponent<LobbyScene_PvPRewardContent>();
        row.Init(1, 0, 500);
        Assert.Equal("일반 상품 x 500", Lobby.Text(row.transform, "Label"));
        // Type 3 with id 3 shows the citizen-box sprite at half scale, and id 42 shows a random
        // box label instead.
        row.Init(3, 3, 2);
        Assert.Equal("lobby_1_icon_citizenbox", row.transform.Find("Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal(0.5f, row.transform.Find("Sprite").localScale.x);
        row.Init(3, 42, 1);
        Assert.Equal("랜덤 상자 x 1", Lobby.Text(row.transform, "Label"));
        row.Init(4, 11, 1);
        Assert.Equal("inven_jacket", row.transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName);
        // Item 32 gets the unique frame, as item 12 does in the produced-item panel.
        row.Init(4, 32, 1);
        Assert.Equal("inven_pet_tank", row.transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName);
        Assert.Equal("lobby_content_profilebox_uniq", row.transform.Find("ItemImg").GetComponent<UISprite>().spriteName);
        row.Init(4, 61, 1);
        // Item 61 takes the row's own m_pItemAtlas, not the controller's atlas.
        Assert.Same(row.m_pItemAtlas, row.transform.Find("ItemImg/Img").GetComponent<UISprite>().atlas);
    }
}
