using System;
using System.Collections.Generic;
using UnityEngine;
using IFacebook;
using Prime31;
using com.daltarix.madagascar.flurry;

/// <summary>
/// Facebook sign-in and the downloads that follow it: the player and the friends with their
/// pictures (AvatarsStorage) and the friends' scores (LeaderboardStorage through
/// LeaderboardHandler). The map is told through WinMap's static callbacks.
/// </summary>
public class FacebookHandler : Singleton<FacebookHandler>
{
    private const string Permissions = "public_profile,user_friends";

    public void init()
    {
        FB.Init(onInitComplete);
        LeaderboardHandler.Instance.init();
    }

    private void onInitComplete()
    {
        Debug.Log("FacebookHandler: init, signed in: " + FB.IsLoggedIn);
    }

    /// <summary>
    /// Downloads the player and the friends. onDone is always called once: at once when not
    /// signed in, else when both downloads have ended, whether they worked or not.
    /// </summary>
    public void downloadFriendsAndMe(Action onDone)
    {
        if (!FB.IsLoggedIn)
        {
            onDone();
            return;
        }
        WaiterFunctionsExec waiter = new WaiterFunctionsExec(onDone, 2);
        waiter.addFunction("me");
        waiter.addFunction("friends");
        downloadMe(() => waiter.deleteFunction("me"));
        downloadFriends(() => waiter.deleteFunction("friends"));
    }

    private void downloadMe(Action onDone)
    {
        FB.API("me?fields=id,name", Facebook.HttpMethod.GET, result =>
        {
            UserInformation me = readUser(result);
            if (me == null)
            {
                onDone();
                return;
            }
            AvatarsStorage.Instance.me = me;
            downloadPicture(me, () =>
            {
                WinMap.OnComplitedAvatarDownload();
                onDone();
            });
        });
    }

    private void downloadFriends(Action onDone)
    {
        FB.API("me/friends?fields=id,name", Facebook.HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("FacebookHandler: friends not loaded: " + result.Error);
                onDone();
                return;
            }
            List<UserInformation> friends = new List<UserInformation>();
            foreach (object data in (List<object>)result.Text.dictionaryFromJson()["data"])
            {
                friends.Add(toUser((Dictionary<string, object>)data));
            }
            AvatarsStorage.Instance.friends = friends;
            if (friends.Count == 0)
            {
                WinMap.OnComplitedFriendsDownload();
                onDone();
                return;
            }
            WaiterFunctionsExec waiter = new WaiterFunctionsExec(() =>
            {
                WinMap.OnComplitedFriendsDownload();
                tryReloadedScoreFriends();
                onDone();
            }, friends.Count);
            foreach (UserInformation friend in friends)
                waiter.addFunction(friend.id);
            foreach (UserInformation friend in friends)
            {
                UserInformation cur = friend;
                downloadPicture(cur, () => waiter.deleteFunction(cur.id));
            }
        });
    }

    private void downloadPicture(UserInformation user, Action onDone)
    {
        FB.API(user.id + "/picture?type=large", Facebook.HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error))
                user.avatar = result.Texture;
            onDone();
        });
    }

    private UserInformation readUser(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("FacebookHandler: user not loaded: " + result.Error);
            return null;
        }
        return toUser(result.Text.dictionaryFromJson());
    }

    private UserInformation toUser(Dictionary<string, object> json)
    {
        UserInformation user = new UserInformation();
        user.id = json["id"].ToString();
        user.name = json["name"].ToString();
        return user;
    }

    /// <summary>
    /// Posts the player's score (the map posts the level reached) to Facebook.
    /// </summary>
    public void publishPlayerScore(int score)
    {
        FacebookUtilities.instance.postScore(score, ok => Debug.Log("FacebookHandler: score " + score + " posted: " + ok));
    }

    /// <summary>
    /// Asks the stats server again for the friends' scores; the friends' places on the map follow.
    /// </summary>
    public void tryReloadedScoreFriends()
    {
        LeaderboardHandler.Instance.downloadFriendsScore(ok =>
        {
            if (ok)
                WinMap.OnComplitedFriendsDownload();
        });
    }

    /// <summary>
    /// A successful login pays the one-time Facebook bonus, downloads the player and the friends,
    /// and then posts the player's progress.
    /// </summary>
    public void tryLogin()
    {
        FB.Login(Permissions, result =>
        {
            if (!FB.IsLoggedIn)
            {
                Debug.Log("FacebookHandler: login failed: " + result.Error);
                return;
            }
            bonusControll.addFirstFacebookBonus();
            FlurryHandler.Instance.ConnectFB();
            downloadFriendsAndMe(() =>
            {
                publishPlayerScore(GlobalDataKeeper.runtime.levelToPlay.num);
                LeaderboardHandler.Instance.uploadMeScore();
            });
        });
    }

    public void tryLogout()
    {
        FB.Logout();
        AvatarsStorage.Instance.me = null;
        AvatarsStorage.Instance.friends = new List<UserInformation>();
        WinMap.disableFacebookAvatars();
    }
}
