/// <summary>
/// Reward kinds of the PvP rank table (HEROSHIP) and of the occupation table (REWARD_GATE_KEEPER),
/// the first column of their reward rows.
/// </summary>
public class Reward
{
    public enum HEROSHIP
    {
        GOLD = 1,
        RUBY,
        BOX,
        ITEM,
    }

    public enum REWARD_GATE_KEEPER
    {
        GOLD = 1,
        EMERALD,
        BOX,
    }
}
