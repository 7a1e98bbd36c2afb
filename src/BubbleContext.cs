/// <summary>
/// One bubble kind from GameData/Bubble.xml, with behaviour objects of its own: Bubble.initBehaviours
/// keeps them, and some keep state per bubble (ColorInteraction, DestroyBehaviour.applyEffect).
/// </summary>
public class BubbleContext : ItemContext
{
    public Bubble.ColorBubble color;

    public string SpriteName;

    /// <summary>
    /// The counters the bubble counts toward; a coloured bubble's colour comes first (QueueBubbles
    /// reads types[0]).
    /// </summary>
    public CounterTypes.type[] types;

    public InteractionBehaviour interactionBehaviour;
    public FallingBehaviour fallingBehaviour;
    public DestroyBehaviour destroyBehavoiur;
    public InitBehaviour initBehaviour;
    public NeighborsDestroyedBehaviour destroedNeighborsBehaviour;
    public ContiguityBehaviour contiguityBehaviour;

    /// <summary>
    /// Keys of ParticleReferantial's idle, destroy and falling tables ("" = the default entry).
    /// </summary>
    public string particleIdle = string.Empty;
    public string particleDestroy = string.Empty;
    public string particleFalling = string.Empty;
}
