/*
 * Holds display-name strings for the same fifteen achievements and one leaderboard that EM_GPGSIds
 * lists, though with different values. WaveManager passes Achievement_Rookie to
 * GameServiceManager.UnlockAchievement, so these names are what that call receives.
 */
namespace EasyMobile
{
    public static class EM_GameServiceConstants
    {
        public const string Achievement_Huge_Fan = "Huge Fan";
        public const string Achievement_Over_9000 = "Over 9000";
        public const string Achievement_1000_Kills = "1000 Kills";
        public const string Achievement_Pocket_Money = "Pocket Money";
        public const string Achievement_Fan = "Fan";
        public const string Achievement_Addicted = "Addicted";
        public const string Achievement_Carnage = "Carnage";
        public const string Achievement_Boss_Killer = "Boss Killer";
        public const string Achievement_Earth_Shaker = "Earth Shaker";
        public const string Achievement_Play_Hard = "Play Hard";
        public const string Achievement_Rookie = "Rookie";
        public const string Leaderboard_Best_Score = "Best Score";
        /// <summary>
        /// This value ends in a question mark, so anything matching on the name must use the exact
        /// string.
        /// </summary>
        public const string Achievement_Who_You_Gonna_Call = "Who You Gonna Call?";
        public const string Achievement_100_Kills = "100 Kills";
        public const string Achievement_Easy_HiFi = "Easy HiFi";
        public const string Achievement_McDuck = "McDuck";
    }
}
