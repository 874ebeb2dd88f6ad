// Stand-in for the game's web server: the answer of each request path (see GameServer.cs).
using System;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    partial void AddHandlers()
    {
        // The login answers with the player's save and the server time.
        m_dHandlers["user/login"] = args => Login();
        m_dHandlers["user/nation"] = args =>
        {
            Save["player"]["nationCode"] = (int)args["nationCode"];
            return new JsonObject { ["nationCode"] = (int)args["nationCode"] };
        };
        // A linked account: its id and password are kept; signing in with them gives the player.
        m_dHandlers["account/regist"] = args =>
        {
            Save["account"] = new JsonObject { ["id"] = (string)args["id"], ["password"] = (string)args["password"] };
            return new JsonObject();
        };
        m_dHandlers["account/get"] = args =>
        {
            JsonNode account = Save["account"];
            bool isMatch = account != null && (string)account["id"] != "" && (string)account["id"] == (string)args["id"] && (string)account["password"] == (string)args["password"];
            return isMatch ? Login() : new JsonObject { ["result"] = 4 };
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
        // Each citizen goes onto its thema's auto explore (a new one starts at state 1); every
        // thema's citizen and state come back.
        m_dHandlers["autoexplore/update"] = args =>
        {
            foreach (JsonNode info in args["list"].AsArray())
            {
                JsonObject thema = Find(Save["themas"], "id", (int)info["themaId"]);
                if ((int)thema["aeCharacterSrl"] != (int)info["characterSrl"])
                {
                    thema["aeCharacterSrl"] = (int)info["characterSrl"];
                    thema["aeCharacterState"] = 1;
                }
            }
            return new JsonObject { ["themas"] = Save["themas"].DeepClone() };
        };
        // Every waiting character of the grade leaves; each citizen gives its level's banish
        // points (the game's level table), up to MAX_BANISH_POINT.
        m_dHandlers["banish/wait"] = args =>
        {
            int points = (int)Save["player"]["banishPoint"];
            foreach (JsonNode waiter in Save["waitCharacters"].AsArray().Where(w => (int)w["grade"] == (int)args["grade"]).ToList())
            {
                if ((int)waiter["grade"] == 2)
                    points += (int)Level(waiter)["m_iBanishPoint"];
                Save["waitCharacters"].AsArray().Remove(waiter);
            }
            Save["player"]["banishPoint"] = Math.Min(points, Const("MAX_BANISH_POINT"));
            return new JsonObject { ["banishPoint"] = Save["player"]["banishPoint"].DeepClone() };
        };
        // A banish point draw spends GACHA_BANISH_POINT points.
        m_dHandlers["banish/gacha"] = args =>
        {
            Save["player"]["banishPoint"] = (int)Save["player"]["banishPoint"] - Const("GACHA_BANISH_POINT");
            return new JsonObject { ["banishPoint"] = Save["player"]["banishPoint"].DeepClone(), ["rewards"] = new JsonArray() };
        };
        // A paid look change (type 0 hair, 1 skin, 2 gender) at the Const table's price.
        m_dHandlers["character/customize"] = args =>
        {
            int type = (int)args["type"], id = (int)args["id"];
            string[] field = { "hairId", "skinColorId", "sexType" };
            string[] price = { "CUSTOMIZE_PRICE_HAIR", id == 4 ? "CUSTOMIZE_PRICE_NEW_SKIN" : "CUSTOMIZE_PRICE_SKIN", "CUSTOMIZE_PRICE_GENDER" };
            int ruby = (int)Save["player"]["ruby"] - Const(price[type]);
            if (ruby < 0) return new JsonObject { ["result"] = 2 };
            JsonObject character = Find(Save["characters"], "srl", (int)args["characterSrl"]);
            character[field[type]] = id;
            Save["player"]["ruby"] = ruby;
            return new JsonObject { ["character"] = character.DeepClone(), ["ruby"] = ruby };
        };
        // A challenge reward taken: marked in its thema.
        m_dHandlers["challenge/reward"] = args =>
        {
            Find(Save["themas"], "id", (int)args["themaId"])["challengeRewardGet"].AsArray().Add((int)args["rewardId"]);
            return new JsonObject { ["rewards"] = new JsonArray() };
        };
        // Mission progress: the counts are stored.
        m_dHandlers["mission/progress"] = args =>
        {
            foreach (var pair in args["cntPerId"].AsObject())
                Find(Save["missions"], "missionId", int.Parse(pair.Key))["cnt"] = (int)pair.Value;
            return new JsonObject();
        };
        // A mission change: free a day after the last free one, else for MISSION_CHANGE_RUBY.
        m_dHandlers["mission/change"] = args =>
        {
            JsonObject player = Save["player"].AsObject();
            if (Clock() - (int)player["lastFreeMissionChangeTs"] > 60 * 60 * 24)
                player["lastFreeMissionChangeTs"] = Clock();
            else if ((int)player["ruby"] < Const("MISSION_CHANGE_RUBY"))
                return new JsonObject { ["result"] = 2 };
            else
                player["ruby"] = (int)player["ruby"] - Const("MISSION_CHANGE_RUBY");
            JsonObject mission = Find(Save["missions"], "missionId", (int)args["closeId"]);
            mission["missionId"] = (int)args["openId"];
            mission["cnt"] = 0;
            return new JsonObject { ["ruby"] = player["ruby"].DeepClone(), ["lastFreeMissionChangeTs"] = player["lastFreeMissionChangeTs"].DeepClone() };
        };
        // A completed mission makes way for the next one; the cleared count goes up.
        m_dHandlers["mission/complete"] = args =>
        {
            JsonObject mission = Find(Save["missions"], "missionId", (int)args["completeIds"][0]);
            mission["missionId"] = (int)args["openIds"][0];
            mission["cnt"] = 0;
            Save["player"]["missionClearCnt"] = (int)Save["player"]["missionClearCnt"] + 1;
            return new JsonObject { ["gold"] = Save["player"]["gold"].DeepClone(), ["missionClearCnt"] = Save["player"]["missionClearCnt"].DeepClone(), ["rewards"] = new JsonArray() };
        };
        // A guide mission's reward taken: the guide moves on to its next step, not cleared yet.
        m_dHandlers["guide/reward"] = args =>
        {
            Save["player"]["guideStep"] = (int)args["stepId"] + 1;
            Save["player"]["guideClear"] = false;
            return new JsonObject { ["guideStep"] = Save["player"]["guideStep"].DeepClone(), ["gold"] = Save["player"]["gold"].DeepClone(), ["ruby"] = Save["player"]["ruby"].DeepClone() };
        };
        // RP back for every citizen not on an auto explore (its level's RP), for the gold asked.
        m_dHandlers["rp/cureall"] = args =>
        {
            int gold = (int)Save["player"]["gold"] - (int)args["gold"];
            if (gold < 0) return new JsonObject { ["result"] = 2 };
            Save["player"]["gold"] = gold;
            foreach (JsonNode character in Save["characters"].AsArray())
                if ((int)character["grade"] == 2 && Find(Save["themas"], "aeCharacterSrl", (int)character["srl"]) == null)
                    character["rp"] = (int)Level(character)["m_iRp"];
            return new JsonObject { ["gold"] = gold };
        };
        // Rewards are the real server's to decide: the stand-in grants none.
        m_dHandlers["purchase/inapp"] = args => new JsonObject { ["rewards"] = new JsonArray() };
        // After a customize ad the random style is the real server's to draw: the character comes back unchanged.
        m_dHandlers["ad/reward"] = args => args.ContainsKey("characterSrl")
            ? new JsonObject { ["rewards"] = new JsonArray(), ["character"] = Find(Save["characters"], "srl", (int)args["characterSrl"]).DeepClone() }
            : new JsonObject { ["rewards"] = new JsonArray() };
    }

    /// <summary>A game table, as the client ships it.</summary>
    static JsonArray Table(string name)
    {
        return JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Resources.Root, "Data", name + ".json"))).AsArray();
    }

    JsonObject Login()
    {
        JsonObject answer = Save.DeepClone().AsObject();
        answer.Remove("account");
        answer["serverTime"] = Clock();
        return answer;
    }

    /// <summary>A character's row of the level table, by its experience.</summary>
    static JsonNode Level(JsonNode character)
    {
        return Table("CitizenLevel").Where(row => (int)row["m_iExp"] <= (int)character["exp"]).OrderBy(row => (int)row["m_iLevel"]).Last();
    }

    static int Const(string key)
    {
        return int.Parse((string)Table("Const").First(row => (string)row["m_strKey"] == key)["m_strValue"]);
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
