/// <summary>
/// Box kinds named by a box reward's ref id (the gacha table's ids).
/// </summary>
public class GachaBox
{
    public enum RewardType
    {
        RANDOMBOX = 1,
        AD,
        CITIZENBOX,
        NAMED_CITIZENBOX,
        MUBOX,
        EQUIPMENTBOX,
        MATERIAL_BASIC,
        MATERIAL_COTTON,
        MATERIAL_LEATHER,
        MATERIAL_STEAL,
    }
}
