// Stand-in for the result and leaderboard types of the Google Play game services plug-in:
// GooglePlayResult, GP_GamesResult (achievement answers), GPScore, GPLeaderBoard and its enums.
using System.Collections.Generic;

public enum GPBoardTimeSpan
{
    ALL_TIME
}

public enum GPCollectionType
{
    GLOBAL
}

public class GooglePlayResult
{
    public bool isSuccess;
    public string message;

    public GooglePlayResult(bool isSuccess, string message)
    {
        this.isSuccess = isSuccess;
        this.message = message;
    }
}

public class GP_GamesResult : GooglePlayResult
{
    public string achievementId;

    public GP_GamesResult(bool isSuccess, string message, string achievementId) : base(isSuccess, message)
    {
        this.achievementId = achievementId;
    }
}

public class GPScore
{
    public string leaderboardId;
    public string playerId;
    public long score;
    public int rank;
}

// A leaderboard of the scores submitted in this process: each player's best, ranked from 1.
public class GPLeaderBoard
{
    public const string LocalPlayer = "local_player";

    public string id;
    private readonly Dictionary<string, long> best = new Dictionary<string, long>();

    public GPLeaderBoard(string id)
    {
        this.id = id;
    }

    // Keeps the player's score if it is lower (the game's boards hold times in milliseconds).
    public void Submit(string playerId, long score)
    {
        long kept;
        if (!best.TryGetValue(playerId, out kept) || score < kept)
        {
            best[playerId] = score;
        }
    }

    // The player's best and rank (1 + players strictly better), or null if the player has no score.
    public GPScore GetScore(string playerId)
    {
        long mine;
        if (!best.TryGetValue(playerId, out mine))
        {
            return null;
        }
        int better = 0;
        foreach (long other in best.Values)
        {
            if (other < mine)
            {
                better++;
            }
        }
        return new GPScore { leaderboardId = id, playerId = playerId, score = mine, rank = better + 1 };
    }

    // Every score here is all-time and global, so the span and collection choose nothing else.
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        return GetScore(LocalPlayer);
    }
}
