/*
 * Holds the leaderboard id that TapToStart passes to ShowLeaderboardUI.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_score = "YOUR_LEADERBOARD_ID";
}
