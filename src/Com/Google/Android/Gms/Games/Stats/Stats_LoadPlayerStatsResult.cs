/*
 * Extends Result with getPlayerStats, which returns a PlayerStats.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
