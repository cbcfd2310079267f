/*
 * Declares internal operations that build a PlatformConfiguration from client settings, create a
 * TokenClient given a reset flag, and fetch player stats for a native client pointer through a
 * callback.
 */
using System;

namespace GooglePlayGames
{
  internal interface IClientImpl
  {
    GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

    TokenClient CreateTokenClient(bool reset);

    void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
  }
}
