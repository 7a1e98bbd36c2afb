using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads a game data resource (e.g. "GameData/Bubble") into an ItemsFactory. Each element under
/// the root is one item, named by its kind (bubble) and keyed by its "id" attribute.
/// </summary>
public class GameDataParser
{
    private Dictionary<string, ItemParser> _parsers = new Dictionary<string, ItemParser>();

    public GameDataParser()
    {
        _parsers.Add("bubble", new BubbleParser());
    }

    /// <summary>
    /// A missing or unreadable resource is logged and gives an empty factory; an item that cannot
    /// be read is logged and left out.
    /// </summary>
    public ItemsFactory Parse(string resourcePath)
    {
        ItemsFactory factory = new ItemsFactory();

        TextAsset data = Resources.Load(resourcePath) as TextAsset;
        if (data == null)
        {
            Debug.LogError("Game data not found: " + resourcePath);
            return factory;
        }

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        try
        {
            doc.LoadXml(data.text);
        }
        catch (XmlException e)
        {
            Debug.LogError("Game data " + resourcePath + " not valid: " + e.Message);
            return factory;
        }

        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }

            ItemParser parser;
            if (!_parsers.TryGetValue(node.Name, out parser))
            {
                Debug.LogError("Game data: no parser for " + node.Name);
                continue;
            }

            XmlAttribute id = node.Attributes["id"];
            if (id == null)
            {
                Debug.LogError("Game data: " + node.Name + " without id");
                continue;
            }

            ItemCreator creator = parser.Parse(node);
            if (creator != null)
            {
                factory.AddCreator(id.Value.Trim(), creator);
            }
        }

        return factory;
    }
}
