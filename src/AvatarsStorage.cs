using System.Collections.Generic;

/// <summary>
/// The signed-in player and the friends, with their pictures, as FacebookHandler downloaded them.
/// me is null until downloaded and again after logout.
/// </summary>
public class AvatarsStorage : Singleton<AvatarsStorage>
{
    public UserInformation me;
    public List<UserInformation> friends = new List<UserInformation>();
}
