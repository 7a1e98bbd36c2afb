/*
 * Turns the values BubbleParser read for one bubble kind into a new BubbleContext on every Create
 * call, which ItemsFactory.CreateItemContext makes per bubble, so no two contexts share a types
 * array or behaviour objects.
 */
using System;

/// <summary>
/// Builds the BubbleContext of one bubble kind that BubbleParser read, with new behaviour objects
/// every time.
/// </summary>
public class BubbleItemCreator : ItemCreator
{
    public Bubble.ColorBubble color;
    public string spriteName;
    public CounterTypes.type[] types;

    public Type interaction;
    public Type falling;
    public Type destroy;
    public Type init;
    public Type neighborsDestroyed;
    public Type contiguity;

    public string particleIdle;
    public string particleDestroy;
    public string particleFalling;

    public ItemContext Create()
    {
        BubbleContext context = new BubbleContext();
        context.color = color;
        context.SpriteName = spriteName;
        // Cloned so a context that changes its types leaves the creator and every other bubble of
        // this kind untouched.
        context.types = (CounterTypes.type[])types.Clone();

        // Each behaviour class needs a public parameterless constructor; a fresh instance per
        // context keeps per-bubble behaviour state apart.
        context.interactionBehaviour = (InteractionBehaviour)Activator.CreateInstance(interaction);
        context.fallingBehaviour = (FallingBehaviour)Activator.CreateInstance(falling);
        context.destroyBehavoiur = (DestroyBehaviour)Activator.CreateInstance(destroy);
        context.initBehaviour = (InitBehaviour)Activator.CreateInstance(init);
        context.destroedNeighborsBehaviour = (NeighborsDestroyedBehaviour)Activator.CreateInstance(neighborsDestroyed);
        context.contiguityBehaviour = (ContiguityBehaviour)Activator.CreateInstance(contiguity);

        context.particleIdle = particleIdle;
        context.particleDestroy = particleDestroy;
        context.particleFalling = particleFalling;

        return context;
    }
}
