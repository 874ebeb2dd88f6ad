// Stand-in for the game's web server: the answer of each request path (see GameServer.cs).
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    partial void AddHandlers()
    {
        // The login answers with the player's save and the server time.
        m_dHandlers["user/login"] = args =>
        {
            JsonObject answer = Save.DeepClone().AsObject();
            answer.Remove("account");
            answer["serverTime"] = Clock();
            return answer;
        };
        // A collection event claim: the needed items leave the save and the event's count goes up
        // (a repeating event counts within its current cycle).
        m_dHandlers["event/collect"] = args =>
        {
            int srl = (int)args["eventSrl"];
            JsonObject ev = Find(Save["events"], "eventSrl", srl);
            int cycle = (int)ev["eventType"] == 1 ? 0 : (Clock() - (int)ev["eventStart"]) / (int)ev["eventEnd"];
            JsonObject count = Find(Save["eventCounts"], "eventSrl", srl);
            if (count == null)
                Save["eventCounts"].AsArray().Add(count = new JsonObject { ["eventSrl"] = srl, ["eventCounter"] = 0, ["eventCycle"] = cycle });
            count["eventCounter"] = ((int)count["eventCycle"] == cycle ? (int)count["eventCounter"] : 0) + 1;
            count["eventCycle"] = cycle;
            foreach (JsonNode need in ev["eventItem"].AsArray())
            {
                JsonObject item = Find(Save["items"], "id", (int)need["id"]);
                item["cnt"] = (int)item["cnt"] - (int)need["cnt"];
                if ((int)item["cnt"] <= 0) Save["items"].AsArray().Remove(item);
            }
            return new JsonObject { ["srl"] = srl, ["count"] = count["eventCounter"].DeepClone(), ["cycle"] = cycle, ["rewards"] = new JsonArray() };
        };
        // Collection claims: a character's reward marks it in the theme's record, the theme's
        // reward marks the record complete.
        m_dHandlers["collection/character"] = args =>
        {
            JsonObject record = Collection((int)args["themaId"]);
            int characterId = (int)args["characterId"];
            if (!record["characterReward"].AsArray().Any(id => (int)id == characterId))
                record["characterReward"].AsArray().Add(characterId);
            return new JsonObject { ["collection"] = record.DeepClone(), ["rewards"] = new JsonArray() };
        };
        m_dHandlers["collection/thema"] = args =>
        {
            JsonObject record = Collection((int)args["themaId"]);
            record["rewardComplete"] = 1;
            return new JsonObject { ["collection"] = record.DeepClone(), ["rewards"] = new JsonArray() };
        };
        // A ruby or gold purchase: its price (from the game's sale table) leaves the save; with too
        // little the purchase is refused.
        m_dHandlers["market/buy"] = args =>
        {
            JsonNode sale = Table("MarketSale").First(row => (int)row["m_iId"] == (int)args["id"]);
            string currency = (int)sale["m_iBuyType"] == 2 ? "ruby" : "gold";
            int left = (int)Save["player"][currency] - int.Parse((string)sale["m_strPrice"]);
            if (left < 0) return new JsonObject { ["result"] = 2 };
            Save["player"][currency] = left;
            return new JsonObject { ["ruby"] = Save["player"]["ruby"].DeepClone(), ["gold"] = Save["player"]["gold"].DeepClone(), ["rewards"] = new JsonArray() };
        };
        // Rewards are the real server's to decide: the stand-in grants none.
        m_dHandlers["purchase/inapp"] = args => new JsonObject { ["rewards"] = new JsonArray() };
        m_dHandlers["ad/reward"] = args => new JsonObject { ["rewards"] = new JsonArray() };
    }

    /// <summary>A game table, as the client ships it.</summary>
    static JsonArray Table(string name)
    {
        return JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Resources.Root, "Data", name + ".json"))).AsArray();
    }

    /// <summary>The entry of a save list whose key is value, or null.</summary>
    static JsonObject Find(JsonNode list, string key, int value)
    {
        return list.AsArray().FirstOrDefault(entry => (int)entry[key] == value)?.AsObject();
    }

    /// <summary>The save's collection record of a theme, made when it has none.</summary>
    JsonObject Collection(int themaId)
    {
        JsonObject record = Find(Save["collections"], "id", themaId);
        if (record == null)
            Save["collections"].AsArray().Add(record = new JsonObject { ["srl"] = Save["collections"].AsArray().Count + 1, ["id"] = themaId, ["rewardComplete"] = 0, ["characterReward"] = new JsonArray() });
        return record;
    }
}
