using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// One POST of a JSON body to the stats server. Each request gets its own kept object, which
/// removes itself once the answer is handed on.
/// </summary>
public class JSONControll : MonoBehaviour
{
    /// <summary>
    /// The stats server; a run or a test points it at a local server.
    /// </summary>
    public static string serverURL = "http://stats.example/stat.php";

    public static JSONControll creatJsonController()
    {
        GameObject go = new GameObject("JSONControll");
        DontDestroyOnLoad(go);
        return go.AddComponent<JSONControll>();
    }

    public void POST(string json, Action<string> onOk, Action onFail)
    {
        StartCoroutine(post(json, onOk, onFail));
    }

    private IEnumerator post(string json, Action<string> onOk, Action onFail)
    {
        WWW www = new WWW(serverURL, Encoding.UTF8.GetBytes(json));
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("JSONControll: POST failed: " + www.error);
            onFail();
        }
        else
        {
            onOk(www.text);
        }
        Destroy(gameObject);
    }
}
