namespace GooglePlayGames {

/// <summary>
/// <para>Reports the progress of an achievement.</para>
/// </summary>
internal delegate void ReportProgress(string id, double progress, global::System.Action<bool> callback);
}
