// Stand-in for the game's web server: in process, holding one player's save (a JSON file) and
// answering the client's requests. The host plugs it into UnityWebRequest for the server address
// that the Const table (Resources/Data/Const.json) names. A save file that does not exist yet starts
// as a new player's: a copy of the sample save. It applies to the save the change that a request
// names and grants what the game's tables and the save name for it; a draw picks a table row at
// random. Each answer handler is added per path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.Networking;

public partial class GameServer
{
    readonly string m_strSavePath;
    readonly Dictionary<string, Func<JsonObject, JsonObject>> m_dHandlers = new Dictionary<string, Func<JsonObject, JsonObject>>();

    /// <summary>The save: the player's whole state on the server.</summary>
    public JsonObject Save { get; private set; }

    public GameServer(string savePath)
    {
        m_strSavePath = savePath;
        string start = File.Exists(savePath) ? savePath : Path.Combine(AppContext.BaseDirectory, "GameServer", "save.json");
        Save = JsonNode.Parse(File.ReadAllText(start)).AsObject();
        AddHandlers();
    }

    partial void AddHandlers();

    /// <summary>The server's clock (seconds); a test may set it.</summary>
    public Func<int> Clock = () => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>The server address from the Const table.</summary>
    public static string Address()
    {
        string file = Path.Combine(UnityEngine.Resources.Root, "Data", "Const.json");
        foreach (JsonNode row in JsonNode.Parse(File.ReadAllText(file)).AsArray())
            if ((string)row["m_strKey"] == "SERVER_ADDRESS") return (string)row["m_strValue"];
        throw new InvalidOperationException("Const.json has no SERVER_ADDRESS");
    }

    public void Plug() { UnityWebRequest.Plug(Address(), Handle); }

    /// <summary>Answers one request: its path and its JSON object of args.</summary>
    public string Handle(string path, string body)
    {
        JsonObject args = string.IsNullOrEmpty(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();
        JsonObject answer;
        if (!m_dHandlers.TryGetValue(path, out Func<JsonObject, JsonObject> handler))
            answer = new JsonObject { ["result"] = 404 };
        else
        {
            // A save or a request the handler cannot read is the server's error (500), as a real server answers it.
            try { answer = handler(args); }
            catch (Exception) { answer = new JsonObject { ["result"] = 500 }; }
            if (!answer.ContainsKey("result")) answer["result"] = 0;
            if ((int)answer["result"] == 0) WriteSave();
        }
        string text = answer.ToJsonString();
        Console.WriteLine("server: " + path + " " + args.ToJsonString() + " -> " + text);
        return text;
    }

    void WriteSave()
    {
        string dir = Path.GetDirectoryName(Path.GetFullPath(m_strSavePath));
        Directory.CreateDirectory(dir);
        File.WriteAllText(m_strSavePath, Save.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }
}
