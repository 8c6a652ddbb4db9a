/// <summary>
/// Holds the achievement and leaderboard ID strings that SocialManager passes to Play Games when it
/// reports achievement progress and scores.
/// </summary>
public static class GPGSIds
{
    public const string achievement_3 = "ACHIEVEMENT_ID_05";
    public const string achievement_4 = "ACHIEVEMENT_ID_06";
    /// <summary>
    /// Kind 0 in SocialManager.UnlockAchievement maps here, so the kinds do not follow the order of
    /// these constants.
    /// </summary>
    public const string achievement__lv10 = "ACHIEVEMENT_ID_01";
    public const string achievement_6 = "ACHIEVEMENT_ID_08";
    public const string achievement_____2 = "ACHIEVEMENT_ID_02";
    public const string achievement_5 = "ACHIEVEMENT_ID_07";
    public const string achievement__100 = "ACHIEVEMENT_ID_09";
    public const string leaderboard_world_rank = "LEADERBOARD_ID"; // 리더보드 ID 
    public const string achievement__10000 = "ACHIEVEMENT_ID_10";
    public const string achievement = "ACHIEVEMENT_ID_03";
    public const string achievement_2 = "ACHIEVEMENT_ID_04";
}
