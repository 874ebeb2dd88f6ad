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
            return new JsonObject();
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
        // A collection event claim: the needed items leave the save, the event's count goes up
        // (a repeating event counts within its current cycle) and its reward is granted.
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
            JsonNode reward = ev["eventReward"];
            JsonObject answer = Rewarded(Grant((int)reward["type"], (int)reward["refId"], (int)reward["ref"]));
            answer["srl"] = srl;
            answer["count"] = count["eventCounter"].DeepClone();
            answer["cycle"] = cycle;
            return answer;
        };
        // Collection claims: a character's reward marks it in the theme's record, the theme's
        // reward marks the record complete; each grants its reward of the CollectionThema table.
        m_dHandlers["collection/character"] = args =>
        {
            JsonObject record = Collection((int)args["themaId"]);
            int characterId = (int)args["characterId"];
            if (!record["characterReward"].AsArray().Any(id => (int)id == characterId))
                record["characterReward"].AsArray().Add(characterId);
            return Claimed(record, Table("CollectionThema").First(r => (int)r["id"] == (int)record["id"])["list_Character"].AsArray().First(r => (int)r["characterId"] == characterId));
        };
        m_dHandlers["collection/thema"] = args =>
        {
            JsonObject record = Collection((int)args["themaId"]);
            record["rewardComplete"] = 1;
            return Claimed(record, Table("CollectionThema").First(r => (int)r["id"] == (int)record["id"]));
        };
        // A ruby or gold purchase: its price (from the game's sale table) leaves the save and the
        // sale's package rows are granted; with too little the purchase is refused.
        m_dHandlers["market/buy"] = args =>
        {
            JsonNode sale = Table("MarketSale").First(row => (int)row["m_iId"] == (int)args["id"]);
            string currency = (int)sale["m_iBuyType"] == 2 ? "ruby" : "gold";
            int left = (int)Save["player"][currency] - int.Parse((string)sale["m_strPrice"]);
            if (left < 0) return new JsonObject { ["result"] = 2 };
            Save["player"][currency] = left;
            return Rewarded(Package((int)sale["m_iId"]));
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
        // A banish point draw spends GACHA_BANISH_POINT points for one item drawn.
        m_dHandlers["banish/gacha"] = args =>
        {
            Save["player"]["banishPoint"] = (int)Save["player"]["banishPoint"] - Const("GACHA_BANISH_POINT");
            JsonObject answer = Rewarded(Draw());
            answer["banishPoint"] = Save["player"]["banishPoint"].DeepClone();
            return answer;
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
        // A challenge reward taken: marked in its thema and its row granted; refused below the
        // row's stars or when taken before.
        m_dHandlers["challenge/reward"] = args =>
        {
            JsonObject thema = Find(Save["themas"], "id", (int)args["themaId"]);
            JsonNode row = Table("ChallengeReward").First(r => (int)r["m_iId"] == (int)args["rewardId"]);
            JsonArray got = thema["challengeRewardGet"].AsArray();
            if ((int)thema["star"] < (int)row["m_iStar"] || got.Any(id => (int)id == (int)row["m_iId"]))
                return new JsonObject { ["result"] = 3 };
            got.Add((int)row["m_iId"]);
            return Rewarded(Grant((int)row["m_iRewardType"], (int)row["m_iRewardRefId"], (int)row["m_iRewardRef"]));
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
        // A completed mission makes way for the next one and grants its reward; the cleared count goes up.
        m_dHandlers["mission/complete"] = args =>
        {
            JsonNode row = Table("Mission").First(r => (int)r["m_iId"] == (int)args["completeIds"][0]);
            JsonObject answer = Rewarded(Grant((int)row["m_eRewardType"], (int)row["m_iRewardRefId"], (int)row["m_iRewardRef"]));
            JsonObject mission = Find(Save["missions"], "missionId", (int)args["completeIds"][0]);
            mission["missionId"] = (int)args["openIds"][0];
            mission["cnt"] = 0;
            Save["player"]["missionClearCnt"] = (int)Save["player"]["missionClearCnt"] + 1;
            answer["missionClearCnt"] = Save["player"]["missionClearCnt"].DeepClone();
            return answer;
        };
        // A guide mission's reward (its GuideStep row) taken: the guide moves on to its next step,
        // not cleared yet; refused for a step other than the current cleared one.
        m_dHandlers["guide/reward"] = args =>
        {
            if ((int)args["stepId"] != (int)Save["player"]["guideStep"] || !(bool)Save["player"]["guideClear"])
                return new JsonObject { ["result"] = 3 };
            JsonNode row = Table("GuideStep").First(r => (int)r["m_iId"] == (int)args["stepId"]);
            JsonObject answer = Rewarded(Grant((int)row["m_iRewardType"], 0, (int)row["m_iRewardValue"]));
            Save["player"]["guideStep"] = (int)args["stepId"] + 1;
            Save["player"]["guideClear"] = false;
            answer["guideStep"] = Save["player"]["guideStep"].DeepClone();
            return answer;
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
        // An in-app purchase: only with a receipt that the store issued for a paid purchase; the
        // sale of that in-app name grants its package rows, a one-purchase sale only once.
        m_dHandlers["purchase/inapp"] = args =>
        {
            JsonNode sale = Table("MarketSale").First(row => (string)row["m_strInAppName"] == (string)args["productId"]);
            JsonArray bought = Save["purchases"].AsArray();
            if (!Billing.Store.Redeem((string)args["receipt"]) || ((int)sale["m_iProductType"] == 2 && bought.Any(id => (string)id == (string)args["productId"])))
                return new JsonObject { ["result"] = 3 };
            if ((int)sale["m_iProductType"] == 2)
                bought.Add((string)args["productId"]);
            return Rewarded(Package((int)sale["m_iId"]));
        };
        // An ad watched: state 0 (the lobby's ad box) draws an item, 1 gives one more of the named
        // prepare buff, 2 gives the citizen a hair and a skin drawn from the Hair table.
        m_dHandlers["ad/reward"] = args =>
        {
            int state = (int)args["state"];
            if (state == 0) return Rewarded(Draw());
            if (state == 1) return Rewarded(Grant(3, (int)args["id"], 1));
            JsonObject character = Find(Save["characters"], "srl", (int)args["characterSrl"]);
            JsonArray hairs = Table("Hair");
            character["hairId"] = (int)hairs[s_pRandom.Next(hairs.Count)]["m_iId"];
            character["skinColorId"] = (int)hairs[s_pRandom.Next(hairs.Count)]["m_iId"];
            return new JsonObject { ["rewards"] = new JsonArray(), ["character"] = character.DeepClone() };
        };
    }

    static readonly System.Collections.Generic.Dictionary<string, JsonArray> s_dTables = new System.Collections.Generic.Dictionary<string, JsonArray>();

    /// <summary>A game table, as the client ships it, read once.</summary>
    static JsonArray Table(string name)
    {
        if (!s_dTables.TryGetValue(name, out JsonArray table))
            s_dTables[name] = table = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Resources.Root, "Data", name + ".json"))).AsArray();
        return table;
    }

    static readonly Random s_pRandom = new Random();

    /// <summary>Adds a reward (type, refId, count as in the client's tables) to the save: gold and
    /// ruby to the player, a prepare buff (3) or an item (7) to its list; other types are only sent.</summary>
    JsonObject Grant(int type, int refId, int count)
    {
        JsonObject player = Save["player"].AsObject();
        if (type == 1 || type == 2)
            player[type == 1 ? "gold" : "ruby"] = (int)player[type == 1 ? "gold" : "ruby"] + count;
        else if (type == 3 || type == 7)
        {
            JsonNode list = Save[type == 3 ? "buffs" : "items"];
            JsonObject entry = Find(list, "id", refId);
            if (entry == null)
                list.AsArray().Add(entry = new JsonObject { ["id"] = refId, ["cnt"] = 0 });
            entry["cnt"] = (int)entry["cnt"] + count;
        }
        return new JsonObject { ["type"] = type, ["refId"] = refId, ["ref"] = count };
    }

    /// <summary>The rows of a sale's package (the PackageReward table), granted.</summary>
    JsonObject[] Package(int saleId)
    {
        return Table("PackageReward").Where(row => (int)row["m_iPackageId"] == saleId)
            .Select(row => Grant((int)row["m_eType"], (int)row["m_iRefId"], int.Parse((string)row["m_strRef"]))).ToArray();
    }

    /// <summary>A draw: one row of the Item table at random, granted.</summary>
    JsonObject Draw()
    {
        JsonArray items = Table("Item");
        return Grant(7, (int)items[s_pRandom.Next(items.Count)]["m_iId"], 1);
    }

    /// <summary>An answer with the rewards granted and the player's new gold and ruby.</summary>
    JsonObject Rewarded(params JsonObject[] rewards)
    {
        return new JsonObject { ["rewards"] = new JsonArray(rewards), ["gold"] = Save["player"]["gold"].DeepClone(), ["ruby"] = Save["player"]["ruby"].DeepClone() };
    }

    /// <summary>The login: the first of a new day moves the daily reward on a day and grants that
    /// day's row (getDailyReward is true on that login only).</summary>
    JsonObject Login()
    {
        JsonObject player = Save["player"].AsObject();
        int today = Clock() / (60 * 60 * 24);
        player["getDailyReward"] = (int)player["lastLoginDay"] < today;
        if ((bool)player["getDailyReward"])
        {
            JsonArray days = Table("DailyReward");
            player["lastDailyRewardDay"] = (int)player["lastDailyRewardDay"] % days.Count + 1;
            JsonNode row = days.First(r => (int)r["m_iDay"] == (int)player["lastDailyRewardDay"]);
            Grant((int)row["m_eType"], (int)row["m_iRefId"], (int)row["m_iRef"]);
        }
        player["lastLoginDay"] = today;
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

    /// <summary>A collection claim's answer: the CollectionThema row's reward granted, and the theme's record.</summary>
    JsonObject Claimed(JsonObject record, JsonNode row)
    {
        JsonObject answer = Rewarded(Grant((int)row["reward_Type"], (int)row["reward_RefId"], (int)row["reward_Ref"]));
        answer["collection"] = record.DeepClone();
        return answer;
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
