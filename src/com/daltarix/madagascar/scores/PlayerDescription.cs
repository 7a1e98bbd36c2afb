namespace com.daltarix.madagascar.scores
{
    /// <summary>
    /// A player in a friends' score list (IScoresManager, GlobalDataKeeper.m_friends). Nothing
    /// fills or reads one yet.
    /// </summary>
    public class PlayerDescription
    {
    }
}
