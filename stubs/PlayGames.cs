// Stand-in for Play Games (the sign-in and leaderboard service). Nothing leaves this machine:
// connecting always succeeds, and each leaderboard keeps the last score sent to it for this run.
using System;
using System.Collections.Generic;

public class SA_Singleton<T> where T : new()
{
    public static T instance { get; } = new T();
}

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static GPConnectionState state { get; private set; }

    public void connect()
    {
        state = GPConnectionState.STATE_CONNECTED;
        Console.WriteLine("Play Games: connected");
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    public void SubmitScoreById(string leaderboardId, long score)
    {
        scores[leaderboardId] = score;
        Console.WriteLine("Play Games: " + leaderboardId + " gets " + score);
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        Console.WriteLine("Play Games: shows " + leaderboardId + (scores.TryGetValue(leaderboardId, out long score) ? " with " + score : " with no score"));
    }
}
