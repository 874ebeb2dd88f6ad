/// <summary>
/// Character grades as the character tables hold them, and the number of jobs.
/// </summary>
public class CharacterData
{
    /// <summary>Job ids run from 0 to COUNT - 1, each with its JOB_ text.</summary>
    public static class eJob
    {
        public const int COUNT = 5;
    }

    public static class eGrade
    {
        public const int MUTATION = 1;
        public const int CITIZEN = 2;
    }
}
