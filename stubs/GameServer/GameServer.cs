// Stand-in for the game's web server: in process, holding one player's save (a JSON file) and
// answering the client's requests. The host plugs it into UnityWebRequest for the server address
// that Resources/Data/Setting.json names. It applies to the save only the change that a request
// names and decides nothing a real server decides. Each answer handler is added per path.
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
        Save = File.Exists(savePath) ? JsonNode.Parse(File.ReadAllText(savePath)).AsObject() : new JsonObject();
        AddHandlers();
    }

    partial void AddHandlers();

    /// <summary>The server address from the Setting table.</summary>
    public static string Address()
    {
        string file = Path.Combine(UnityEngine.Resources.Root, "Data", "Setting.json");
        foreach (JsonNode row in JsonNode.Parse(File.ReadAllText(file)).AsArray())
            if ((string)row["key"] == "SERVER_ADDRESS") return (string)row["value"];
        throw new InvalidOperationException("Setting.json has no SERVER_ADDRESS");
    }

    public void Plug() { UnityWebRequest.Plug(Address(), Handle); }

    /// <summary>Answers one request: its path and its JSON object of args.</summary>
    public string Handle(string path, string body)
    {
        JsonObject args = string.IsNullOrEmpty(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();
        JsonObject answer;
        if (m_dHandlers.TryGetValue(path, out Func<JsonObject, JsonObject> handler))
        {
            answer = handler(args);
            if (!answer.ContainsKey("result")) answer["result"] = 0;
            WriteSave();
        }
        else answer = new JsonObject { ["result"] = 404 };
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
