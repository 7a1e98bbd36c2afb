using System.Collections.Generic;

/// <summary>
/// The creators of the game data's items by id (for bubbles, the code as text).
/// </summary>
public class ItemsFactory
{
    private Dictionary<string, ItemCreator> _creators = new Dictionary<string, ItemCreator>();

    public void AddCreator(string id, ItemCreator creator)
    {
        _creators.Add(id, creator);
    }

    public bool ContainsCreator(string id)
    {
        return _creators.ContainsKey(id);
    }

    /// <summary>
    /// A fresh context on every call; null for an unknown id.
    /// </summary>
    public ItemContext CreateItemContext(string id)
    {
        ItemCreator creator;
        return _creators.TryGetValue(id, out creator) ? creator.Create() : null;
    }
}
