/*
 * Callback shape for reporting progress on an id, answered through a bool callback.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);
}
