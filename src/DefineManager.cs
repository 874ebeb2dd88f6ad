/// <summary>
/// Shared constants compared with the tables' int fields.
/// </summary>
public class DefineManager
{
    public static class CitizenRareType
    {
        public const int Elite = 2;
        public const int Unique = 3;
    }

    public static class SexType
    {
        public const int Woman = 2;
    }

    public static class ItemType
    {
        public const int Suit = 2;
        public const int Mask = 3;
    }

    /// <summary>Where a character is drawn; the numbers are the character grades (1 mutation, 2 citizen).</summary>
    public static class CharacterPosType
    {
        public const int Mutation = 1;
        public const int NPC = 2;
    }
}
