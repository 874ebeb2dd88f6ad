/// <summary>
/// Character grades as the character tables hold them.
/// </summary>
public class CharacterData
{
    public static class eGrade
    {
        public const int MUTATION = 1;
        public const int CITIZEN = 2;
    }
}
