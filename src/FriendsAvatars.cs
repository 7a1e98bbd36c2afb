using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends' pictures on an island or level button: each add puts one more picture in a row of
/// children, deleteAll removes them.
/// </summary>
public class FriendsAvatars : MonoBehaviour
{
    public Vector3 step = new Vector3(30, 0, 0);
    public Vector3 size = new Vector3(40, 40, 1);

    private List<GameObject> _avatars = new List<GameObject>();

    public void add(Texture avatar)
    {
        GameObject go = new GameObject("FriendAvatar_" + _avatars.Count);
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = step * _avatars.Count;
        go.transform.localScale = size;
        UITexture texture = go.AddComponent<UITexture>();
        texture.mainTexture = avatar;
        _avatars.Add(go);
    }

    public void deleteAll()
    {
        foreach (GameObject go in _avatars)
        {
            Destroy(go);
        }
        _avatars.Clear();
    }
}
