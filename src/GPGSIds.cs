/// <summary>
/// Holds one leaderboard identifier as a compile-time string constant.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Callers compile this value in, so changing it requires rebuilding them.
    /// </summary>
    public const string leaderboard_test = "LEADERBOARD_ID_PLACEHOLDER";
}
