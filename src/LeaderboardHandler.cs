/*
 * Sends and receives leaderboard scores for the signed-in player as JSON posts through
 * JSONControll. A download sends the friends' ids, stores the parsed per-level scores in
 * LeaderboardStorage and then reports the result to the caller's callback. An upload sends the
 * player's high score for every level.
 */
using UnityEngine;
using System;
using IFacebook;
using System.Collections.Generic;



public class LeaderboardHandler : Singleton<LeaderboardHandler>
{

    private string ServerURL = "http://stats.example/stat.php";
	
	private bool IsSuscessLoading = false;
    private static List<UserInformation> _friends;

    public event Action FriendScoreSuccessEvent;
    /// <summary>
    /// The callback from the most recent download request, shared by the success and failure
    /// handlers.
    /// </summary>
    private Action<bool> _handler;
    
    public void init() 
    {
    }

    public void downloadFriendsScore(Action<bool> handlerFriendsScore, List<UserInformation> curFriends = null) 
    {
        // When the player is not signed in, nothing is sent and the callback is never invoked.
        if (!GlobalDataKeeper.runtime.isSignedIn)
        {
            return;
        }
        if (curFriends == null)
            curFriends = AvatarsStorage.Instance.friends;
        _handler = handlerFriendsScore;
        // With no friends, the callback reports success at once and no request is sent; this also
        // keeps ReturnFriendsId from receiving an empty list.
        if (curFriends.Count < 1) 
        {
            _handler(true);
            return;
        }
        string FriendsString = "{\"type\":\"get\",\"values\":[" + ReturnFriendsId(curFriends) + "]}";
        JSONControll jc = JSONControll.creatJsonController();
        jc.POST(FriendsString, downloadFriendsSuccess, downloadFriendsFailed);
    }

    private void downloadFriendsSuccess(string answer)
    {
        // A sign-out while the request was running drops the answer and skips the callback.
        if (!GlobalDataKeeper.runtime.isSignedIn)
        {
            return;
        }
        // Maps each id to its per-level score array before the storage is updated.
        Dictionary<string, int[]> jData = JSONParsers.ParsingScore(answer);
        LeaderboardStorage.Instance.updateScore(jData);
        if (_handler != null)
            _handler(true);
    }
    
    private void downloadFriendsFailed()
    {
        if (_handler != null)
            _handler(false);
    }

    public void uploadMeScore() {
        if (!GlobalDataKeeper.runtime.isSignedIn)
        {
            return;
        }
        // Scores are ordered by position in the levels list, one entry per level.
        int countLevels = GlobalDataKeeper.runtime.levels.Count;
        int[] scores =  new int[countLevels];
        for (int i = 0; i < countLevels; i++)
        {
            scores[i] = GlobalDataKeeper.runtime.levels[i].playerHighScore;
        }

        string myString = "{\"type\":\"put\",\"values\":{\"id\":\"" + FB.UserId +
                  "\",\"data\":[" + ReturnStringFromArrayInt(scores) + "]}}"; 

        JSONControll jc = JSONControll.creatJsonController();
        jc.POST(myString, uploadMeSuccess, uploadMeFailed);
    }

    private void uploadMeSuccess(string answer) 
    {
    }

    private void uploadMeFailed() {
    }

    #region Additional methods
    /// <summary>
    /// Joins the ids as quoted, comma-separated strings, so ids a and b become "a","b"; the list
    /// must hold at least one entry.
    /// </summary>
    private string ReturnFriendsId(List<UserInformation> friends)
    {
        string answer = string.Empty;
        for (int i = 0; i < friends.Count - 1; i++)
        {
            answer += "\"" + friends[i].id + "\",";
        }
        answer += "\"" + friends[friends.Count - 1].id + "\"";
        return answer;

    }

    /// <summary>
    /// Joins the values with commas, so 10, 0 and 25 become 10,0,25; the array must not be empty.
    /// </summary>
    private string ReturnStringFromArrayInt(int[] array)
    {
        string answer = string.Empty;
        for (int i = 0; i < array.Length - 1; i++)
        {
            answer += array[i].ToString() + ',';
        }
        answer += array[array.Length - 1].ToString();
        return answer;
    }
    #endregion

}
