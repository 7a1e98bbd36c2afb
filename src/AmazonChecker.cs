/// <summary>
/// Tells whether this build is the one for the Amazon Appstore (store links, analytics key, the
/// parts hidden there). That is decided when the game is built: the AMAZON symbol marks that build,
/// and this Android build is not it.
/// </summary>
public class AmazonChecker
{
    private static AmazonChecker _instance;

    public static AmazonChecker getInstance()
    {
        if (_instance == null)
        {
            _instance = new AmazonChecker();
        }
        return _instance;
    }

    public bool isAmazon()
    {
#if AMAZON
        return true;
#else
        return false;
#endif
    }
}
