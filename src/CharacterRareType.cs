/// <summary>
/// Rarity of characters as the tables hold it.
/// </summary>
public enum CharacterRareType
{
    Normal = 1,
    Rare = 2,
    Unique = 3,
}
