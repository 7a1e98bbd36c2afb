using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads one &lt;bubble&gt; of GameData/Bubble.xml: color (Bubble.ColorBubble), sprite, types
/// (CounterTypes.type names split by spaces), the class names of its six behaviours
/// (interaction, falling, destroy, init, neighborsDestroyed, contiguity) and the optional
/// particle keys particleIdle / particleDestroy / particleFalling.
/// </summary>
public class BubbleParser : ItemParser
{
    /// <summary>
    /// Null (logged) when a value is missing or names no such colour, counter or behaviour class.
    /// </summary>
    public ItemCreator Parse(XmlNode node)
    {
        string item = "bubble " + attribute(node, "id", "?") + " " + attribute(node, "name", string.Empty);
        try
        {
            BubbleItemCreator creator = new BubbleItemCreator();
            creator.color = parseEnum<Bubble.ColorBubble>(required(node, "color"));
            creator.spriteName = required(node, "sprite");

            List<CounterTypes.type> types = new List<CounterTypes.type>();
            foreach (string type in required(node, "types").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                types.Add(parseEnum<CounterTypes.type>(type));
            }
            if (types.Count == 0)
            {
                throw new FormatException("no types");
            }
            creator.types = types.ToArray();

            creator.interaction = behaviourType(required(node, "interaction"), typeof(InteractionBehaviour));
            creator.falling = behaviourType(required(node, "falling"), typeof(FallingBehaviour));
            creator.destroy = behaviourType(required(node, "destroy"), typeof(DestroyBehaviour));
            creator.init = behaviourType(required(node, "init"), typeof(InitBehaviour));
            creator.neighborsDestroyed = behaviourType(required(node, "neighborsDestroyed"), typeof(NeighborsDestroyedBehaviour));
            creator.contiguity = behaviourType(required(node, "contiguity"), typeof(ContiguityBehaviour));

            creator.particleIdle = attribute(node, "particleIdle", string.Empty);
            creator.particleDestroy = attribute(node, "particleDestroy", string.Empty);
            creator.particleFalling = attribute(node, "particleFalling", string.Empty);

            return creator;
        }
        catch (FormatException e)
        {
            Debug.LogError("Game data " + item + ": " + e.Message);
            return null;
        }
    }

    private static string attribute(XmlNode node, string name, string defaultValue)
    {
        XmlAttribute a = node.Attributes[name];
        return a == null ? defaultValue : a.Value.Trim();
    }

    private static string required(XmlNode node, string name)
    {
        string value = attribute(node, name, null);
        if (string.IsNullOrEmpty(value))
        {
            throw new FormatException("missing " + name);
        }
        return value;
    }

    private static T parseEnum<T>(string name)
    {
        if (!Enum.IsDefined(typeof(T), name))
        {
            throw new FormatException(name + " is not a " + typeof(T).Name);
        }
        return (T)Enum.Parse(typeof(T), name);
    }

    /// <summary>
    /// Behaviours are the game's own classes, looked up by name in this assembly.
    /// </summary>
    private static Type behaviourType(string className, Type baseType)
    {
        Type type = typeof(BubbleParser).Assembly.GetType(className);
        if (type == null || type.IsAbstract || !baseType.IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
        {
            throw new FormatException(className + " is not a " + baseType.Name);
        }
        return type;
    }
}
