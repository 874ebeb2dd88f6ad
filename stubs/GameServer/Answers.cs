// Stand-in for the game's web server: the answer of each request path (see GameServer.cs).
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
        // Rewards are the real server's to decide: the stand-in grants none.
        m_dHandlers["purchase/inapp"] = args => new JsonObject { ["rewards"] = new JsonArray() };
        m_dHandlers["ad/reward"] = args => new JsonObject { ["rewards"] = new JsonArray() };
    }
}
