using UnityEngine;

/// <summary>
/// A Facebook user known to the game: the player (AvatarsStorage.me) or one of the friends.
/// </summary>
public class UserInformation
{
    public string id;
    public string name;
    public Texture avatar;
    /// <summary>
    /// Index (0-based) of the last level passed with a score, as the stats server reports it; -1
    /// while none is known. The map and level picker show the avatar on the level after it.
    /// </summary>
    public int currentLevel = -1;
}
