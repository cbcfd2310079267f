/*
 * Reports progress for an ID and hands success back through a bool callback.
 */
using System;

namespace GooglePlayGames
{
    delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
