namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        // Keep in sync with foreign enums defined in event_manager.h
        Hidden = 1,
        /// <summary>
        /// Values start at 1, so a default zero value matches no member.
        /// </summary>
        Revealed = 2
    }
}
