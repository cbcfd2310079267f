/// <summary>
/// Groups string constants for fifteen achievements and one leaderboard, each field named after
/// what it identifies, so callers can refer to an ID without repeating the literal. Because the
/// fields are const, each value is compiled into the calling code, so changing one takes effect
/// only where that code is recompiled.
/// </summary>
public static class EM_GPGSIds {
	public const string achievement_over_9000 = "YOUR_ACHIEVEMENT_ID_OVER_9000";
	public const string achievement_play_hard = "YOUR_ACHIEVEMENT_ID_PLAY_HARD";
	public const string achievement_1000_kills = "YOUR_ACHIEVEMENT_ID_1000_KILLS";
	public const string achievement_addicted = "YOUR_ACHIEVEMENT_ID_ADDICTED";
	public const string achievement_huge_fan = "YOUR_ACHIEVEMENT_ID_HUGE_FAN";
	public const string achievement_carnage = "YOUR_ACHIEVEMENT_ID_CARNAGE";
	public const string achievement_fan = "YOUR_ACHIEVEMENT_ID_FAN";
	public const string achievement_mcduck = "YOUR_ACHIEVEMENT_ID_MCDUCK";
	public const string achievement_who_you_gonna_call = "YOUR_ACHIEVEMENT_ID_WHO_YOU_GONNA_CALL";
	public const string leaderboard_best_score = "YOUR_LEADERBOARD_ID_BEST_SCORE";
	public const string achievement_easy_hifi = "YOUR_ACHIEVEMENT_ID_EASY_HIFI";
	public const string achievement_pocket_money = "YOUR_ACHIEVEMENT_ID_POCKET_MONEY";
	public const string achievement_boss_killer = "YOUR_ACHIEVEMENT_ID_BOSS_KILLER";
	public const string achievement_100_kills = "YOUR_ACHIEVEMENT_ID_100_KILLS";
	public const string achievement_rookie = "YOUR_ACHIEVEMENT_ID_ROOKIE";
	public const string achievement_earth_shaker = "YOUR_ACHIEVEMENT_ID_EARTH_SHAKER";
}
