/*
 * A plain data record for one leaderboard entry.
 */
using UnityEngine;

public class LeaderboardData  {
    public string openid;
    public string nickname;
    public int score;
    public int rank;
    public string texture;
}
