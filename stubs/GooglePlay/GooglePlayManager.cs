// Stand-in for GooglePlayManager (Google Play game services): achievements reported and scores
// submitted are recorded here and answered by "achievement_updated" (a GP_GamesResult holding the id),
// "score_submited" and "leaderboards_loeaded"; they succeed only while connected. Show-UI calls are
// recorded and logged. No network.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public const string ACHIEVEMENT_UPDATED = "achievement_updated";
    public const string SCORE_SUBMITED = "score_submited";
    public const string LEADERBOARDS_LOEADED = "leaderboards_loeaded";

    public readonly List<string> reportedAchievements = new List<string>();
    public readonly List<string> shownUI = new List<string>();
    private readonly List<GPLeaderBoard> boards = new List<GPLeaderBoard>();

    private static bool Connected
    {
        get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
    }

    // The game submits by a board's name and reads by its id; its content gives both the same value,
    // so a board made by the first score is found by either. Null while no score was submitted.
    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        return boards.Find(b => b.id == leaderboardId);
    }

    public void reportAchievementById(string achievementId)
    {
        bool ok = Connected;
        if (ok && !reportedAchievements.Contains(achievementId))
        {
            reportedAchievements.Add(achievementId);
        }
        Debug.Log("[GooglePlayManager] reportAchievementById " + achievementId + (ok ? "" : " (not connected)"));
        dispatch(ACHIEVEMENT_UPDATED, new GP_GamesResult(ok, ok ? "" : "not connected", achievementId));
    }

    public void submitScore(string leaderboardName, long score)
    {
        bool ok = Connected;
        if (ok)
        {
            GPLeaderBoard board = GetLeaderBoard(leaderboardName);
            if (board == null)
            {
                board = new GPLeaderBoard(leaderboardName);
                boards.Add(board);
            }
            board.Submit(GPLeaderBoard.LocalPlayer, score);
        }
        Debug.Log("[GooglePlayManager] submitScore " + leaderboardName + " " + score + (ok ? "" : " (not connected)"));
        dispatch(SCORE_SUBMITED, new GooglePlayResult(ok, ok ? "" : "not connected"));
    }

    public void loadLeaderBoards()
    {
        bool ok = Connected;
        Debug.Log("[GooglePlayManager] loadLeaderBoards" + (ok ? "" : " (not connected)"));
        dispatch(LEADERBOARDS_LOEADED, new GooglePlayResult(ok, ok ? "" : "not connected"));
    }

    public void showAchievementsUI()
    {
        Show("achievements");
    }

    public void showLeaderBoardsUI()
    {
        Show("leaderboards");
    }

    public void showLeaderBoardById(string leaderboardId)
    {
        Show("leaderboard " + leaderboardId);
    }

    private void Show(string what)
    {
        shownUI.Add(what);
        Debug.Log("[GooglePlayManager] show " + what);
    }
}
