/*
 * Fetches Facebook profile pictures and reads or posts scores through the Graph API, passing
 * results to callbacks supplied by the caller. The lazily created singleton hosts the coroutine
 * that the image download needs. The score calls rely on the FB SDK's own callback instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookUtilities : MonoBehaviour {
	
    private static FacebookUtilities _instance = null;
    /// <summary>
    /// Created on first access on a new GameObject that is kept across scene loads, so coroutines
    /// started on it survive scene changes.
    /// </summary>
    public static FacebookUtilities instance {
        get {
            if (_instance == null) {
                GameObject gameObject = new GameObject();
                gameObject.name = "FacebookUtilities";
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<FacebookUtilities>();
            }
            return _instance;
        }
    }

    public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler) {
        //see: https://developers.facebook.com/docs/graph-api/reference/v2.5/user/picture

        string url = "http://graph.facebook.com/" + userId + "/picture?type=large";
        StartCoroutine(fetchImageAtUrl(url, completionHandler));
    }

    /// <summary>
    /// Yielding the WWW suspends the coroutine until the download finishes. On error the handler
    /// gets null instead of a texture, and a null handler is skipped in both cases.
    /// </summary>
    private IEnumerator fetchImageAtUrl(string url, Action<Texture2D> completionHandler) {
        WWW www = new WWW(url);
        yield return www;
                   
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log("Error attempting to load profile image: " + www.error);
            if (completionHandler != null) {
                completionHandler(null);
            }
        }
        else if (completionHandler != null) {
            completionHandler(www.texture);
        }
    }

    public void postScore(int score, Action<bool> completionHandler) {
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        pairs.Add("score", score.ToString());

        string path = FB.UserId + "/scores";

        // The response text is lowercased and compared to "true", so any other body reports false.
        // An error also reports false.
        FB.API(path, Facebook.HttpMethod.POST, result => 
		{
		    if (completionHandler == null) {
		        return;
		    }

		    if (!string.IsNullOrEmpty(result.Error)) {
		        completionHandler(false);
		    }
		    else {
		        completionHandler(result.Text.ToLower() == "true");
		    }
		}, pairs);
    }

    public void getScores(string userId, Action<string, string> onComplete) {
        string path = userId + "/scores";
        // The callback gets (error, null) on failure and (null, response text) on success; the
        // text is passed on unparsed.
        FB.API(path, Facebook.HttpMethod.GET, result => 
		{
		    if (onComplete == null) {
		        return;
		    }
		    if (!string.IsNullOrEmpty(result.Error)) {
		        onComplete(result.Error, null);
		    }
		    else {
		        onComplete(null, result.Text);
		    }
		    
		}, null);
    }
}
