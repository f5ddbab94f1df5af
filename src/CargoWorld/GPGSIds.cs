/*
 * Holds the string id constant for the levels-cleared leaderboard.
 */
namespace CargoWorld {

public static class GPGSIds {
  public const string leaderboard_levels_cleared = "LEADERBOARD_LEVELS_CLEARED_ID";
}
}
