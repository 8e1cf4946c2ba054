/// <summary>
/// Holds one string constant, named for leaderboard scores, for callers to reference.
/// </summary>
public static class KnifeHits
{
    public const string leaderboard_scores = "LEADERBOARD_ID_PLACEHOLDER";
}
