using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The creators of the game data's items by id (for bubbles, the code as text).
/// </summary>
public class ItemsFactory
{
    private Dictionary<string, ItemCreator> _creators = new Dictionary<string, ItemCreator>();

    /// <summary>
    /// A repeated id is logged and the first creator kept.
    /// </summary>
    public void AddCreator(string id, ItemCreator creator)
    {
        if (_creators.ContainsKey(id))
        {
            Debug.LogError("Game data item " + id + " defined twice");
            return;
        }
        _creators.Add(id, creator);
    }

    public bool ContainsCreator(string id)
    {
        return id != null && _creators.ContainsKey(id);
    }

    /// <summary>
    /// A fresh context on every call; null (logged) for an unknown id.
    /// </summary>
    public ItemContext CreateItemContext(string id)
    {
        if (!ContainsCreator(id))
        {
            Debug.LogError("Game data item not found: " + id);
            return null;
        }
        return _creators[id].Create();
    }
}
