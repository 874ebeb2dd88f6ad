using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The host's part for tests: a save written by the test, the server, the scenes, the boot.</summary>
public static class Lobby
{
    public static StringWriter Output;
    public static GameServer Server;

    /// <summary>Boots to the lobby on the sample save as edit changes it; the server's clock is fixed.</summary>
    public static void Start(Action<JsonObject> edit = null)
    {
        Engine.Reset();
        PlayerManager.GetInst().Destroy();
        MissionManager.GetInst().Destroy();
        LanguageManager.GetInst().Destroy();
        RewardManager.GetInst().Destroy();
        ResourcesManager.GetInst().Destroy();
        MapManager.GetInst().Destroy();
        JsonObject save = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "save.json"))).AsObject();
        save["player"]["lastLoginDay"] = Today;                     // today's login was made: no daily reward
        edit?.Invoke(save);
        string path = Path.Combine(Path.GetTempPath(), "lobby-test-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, save.ToJsonString());
        Server = new GameServer(path) { Clock = () => 1800000000 };
        Server.Plug();
        Output = new StringWriter();
        Console.SetOut(Output);
        SceneManager.Register("TitleScene", () => Host.BuildScene(typeof(TitleScene_Controller)));
        SceneManager.Register("LobbyScene", () => Host.BuildScene(typeof(LobbyScene_Controller)));
        SceneManager.LoadScene("TitleScene");
        Engine.Run(2f);
    }

    /// <summary>The day of the fixed server clock.</summary>
    public const int Today = 1800000000 / 86400;

    /// <summary>The text of the label at path under t.</summary>
    public static string Text(Transform t, string path)
    {
        return t.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>The text the OK popup shows.</summary>
    public static string OkText()
    {
        return Text(Controller.m_pFeedBackPanel.m_pOkPanel.transform, "Label");
    }

    public static LobbyScene_Controller Controller
    {
        get { return GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>(); }
    }
}
