using System.Collections.Generic;

/// <summary>
/// The friends' scores per level from the stats server, by Facebook id.
/// </summary>
public class LeaderboardStorage : Singleton<LeaderboardStorage>
{
    private Dictionary<string, int[]> _scores = new Dictionary<string, int[]>();

    /// <summary>
    /// Takes the scores the server answered and moves each friend's currentLevel to the last
    /// level they scored on.
    /// </summary>
    public void updateScore(Dictionary<string, int[]> scores)
    {
        foreach (KeyValuePair<string, int[]> pair in scores)
        {
            _scores[pair.Key] = pair.Value;
        }
        foreach (UserInformation friend in AvatarsStorage.Instance.friends)
        {
            int[] levels;
            if (!_scores.TryGetValue(friend.id, out levels))
            {
                continue;
            }
            friend.currentLevel = -1;
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i] > 0)
                {
                    friend.currentLevel = i;
                }
            }
        }
    }

    /// <summary>
    /// The friends who have a score on that level (0-based index), with that score. Friends
    /// without a score are left out, as the leaderboard ranks only scores above zero.
    /// </summary>
    public Dictionary<UserInformation, int> getFirstUserOnLevel(int levelIndex)
    {
        Dictionary<UserInformation, int> users = new Dictionary<UserInformation, int>();
        foreach (UserInformation friend in AvatarsStorage.Instance.friends)
        {
            int[] levels;
            if (_scores.TryGetValue(friend.id, out levels) && levelIndex < levels.Length && levels[levelIndex] > 0)
            {
                users.Add(friend, levels[levelIndex]);
            }
        }
        return users;
    }
}
