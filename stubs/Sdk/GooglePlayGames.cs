// Stand-in for the names of the Google Play Games plugin and its Android API bindings that
// src/GooglePlayGames and src/Com refer to. Nothing in the game calls them: bare declarations.

namespace GooglePlayGames
{
	public interface TokenClient { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration { }

	public enum CommonStatusCodes { Success, Error }

	public class PlayerStats { }

	public enum ResponseStatus { Success, InternalError }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch { }

	public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class PendingResult<T> { }

	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
