/*
 * Boots the whole game through Lobby.Start and checks the state it reaches. The first test edits
 * the save before boot (gold set to 777) and then reads every manager the boot fills. The second
 * swaps the game-server handler for one that refuses every request, and checks that the title
 * scene holds and reports the refusal.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void TheBootLoadsTablesLogsInAndOpensTheLobby()
    {
        // The callback gets the save's JSON before the boot reads it, so the gold written here is
        // what GetGold must give back.
        Lobby.Start(save => save["player"]["gold"] = 777);
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(Lobby.Controller);
        PlayerManager pm = PlayerManager.GetInst();
        Assert.Equal(777, pm.GetGold());
        Assert.Equal(new[] { "Ada", "Ben", "Cleo", "Dov", "Eli" }, pm.m_lCharacterList.ConvertAll(c => c.m_pData.m_strName));
        Assert.Equal(3, pm.m_lWaitCharacterList.Count);
        Assert.Single(pm.m_lExploreWaitList);
        Assert.Equal(2, pm.list_CureList[2].count);
        Assert.Equal(new[] { 1, 2, 4 }, pm.m_pMissionList.ConvertAll(m => m.m_iId));
        Assert.Equal(120, MissionManager.GetInst().GetMissionData(4).m_iProgress);
        Assert.Equal(8, InventoryManager.GetInst().m_lItemInventory.Count);
        Assert.True(MapManager.GetInst().GetMapData(5).m_isLock);
        Assert.Equal(104, MapManager.GetInst().GetMapThemaData(1).m_iAECharacterSrl);
        Assert.True(MapManager.GetInst().GetMapThemaData(1).m_lChallengeRewardData[0].m_isGet);
        Assert.Equal(4, RoomManager.GetInst().m_lRoomFloorData.Count);
        Assert.Equal(3, CollectionEventManager.Instance.GetEventList().Count);
        Assert.Single(CollectionRewardManager.Instance.list_ServerData);
        Assert.Equal(2, BuffManager.GetInst().GetPrepareBuff(1).m_iCount);
        Assert.True(InvasionManager.GetInst().GetOccupationData(3).m_isClear);
        Assert.False(InvasionManager.GetInst().GetOccupationData(4).m_isClear);
        Assert.InRange(SubUtill.GetServerTime(), 1800000000, 1800000010);
    }

    [Fact]
    public void ARefusedLoginStaysOnTheTitleAndIsLogged()
    {
        Lobby.Start();
        SceneManager.LoadScene("TitleScene");
        // Plug replaces any handler stored under the same address, and LoadScene above only set a
        // pending scene, so the title built during Engine.Run sends its login to this handler,
        // which answers every path with result 3.
        UnityWebRequest.Plug(GameServer.Address(), (path, body) => "{\"result\":3}");
        Engine.Run(2f);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        Assert.Contains("user/login refused : result 3", Lobby.Output.ToString());
        Transform ok = GameObject.Find("SceneController").GetComponent<TitleScene_Controller>().m_pFeedBackPanel.m_pOkPanel.transform;
        Assert.True(ok.gameObject.activeInHierarchy);
        // The OK panel's label carries the refused result code, 3, the same code the log line
        // above shows.
        Assert.Equal("서버 오류 (3)", Lobby.Text(ok, "Label"));
    }
}
