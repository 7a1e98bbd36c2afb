using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads one &lt;bubble&gt; of GameData/Bubble.xml: color (Bubble.ColorBubble), sprite, types
/// (CounterTypes.type names split by spaces), the class names of its six behaviours
/// (interaction, falling, destroy, init, neighborsDestroyed, contiguity) and the optional
/// particle keys particleIdle / particleDestroy / particleFalling.
/// </summary>
public class BubbleParser : ItemParser
{
    public ItemCreator Parse(XmlNode node)
    {
        BubbleItemCreator creator = new BubbleItemCreator();
        creator.color = (Bubble.ColorBubble)Enum.Parse(typeof(Bubble.ColorBubble), attribute(node, "color"));
        creator.spriteName = attribute(node, "sprite");

        List<CounterTypes.type> types = new List<CounterTypes.type>();
        foreach (string type in attribute(node, "types").Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            types.Add((CounterTypes.type)Enum.Parse(typeof(CounterTypes.type), type));
        }
        creator.types = types.ToArray();

        creator.interaction = behaviourType(node, "interaction");
        creator.falling = behaviourType(node, "falling");
        creator.destroy = behaviourType(node, "destroy");
        creator.init = behaviourType(node, "init");
        creator.neighborsDestroyed = behaviourType(node, "neighborsDestroyed");
        creator.contiguity = behaviourType(node, "contiguity");

        creator.particleIdle = attribute(node, "particleIdle") ?? string.Empty;
        creator.particleDestroy = attribute(node, "particleDestroy") ?? string.Empty;
        creator.particleFalling = attribute(node, "particleFalling") ?? string.Empty;

        return creator;
    }

    private static string attribute(XmlNode node, string name)
    {
        XmlAttribute a = node.Attributes[name];
        return a == null ? null : a.Value.Trim();
    }

    /// <summary>
    /// Behaviours are the game's own classes, looked up by name in this assembly.
    /// </summary>
    private static Type behaviourType(XmlNode node, string name)
    {
        return typeof(BubbleParser).Assembly.GetType(attribute(node, name));
    }
}
