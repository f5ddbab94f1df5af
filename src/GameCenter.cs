using UnityEngine;
using CargoWorld;

/// <summary>
/// Posts cleared levels to the leaderboard through the engine's social API.
/// </summary>
public class GameCenter : MonoBehaviour
{
    public void postLevelToLeaderBoard(int level)
    {
        Social.ReportScore(level, GPGSIds.leaderboard_levels_cleared, (bool success) =>
        {
            Debug.Log("Leaderboard post of level " + level + (success ? " succeeded." : " failed."));
        });
    }
}
