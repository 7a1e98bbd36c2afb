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
    /// A missing resource gives an empty factory.
    /// </summary>
    public ItemsFactory Parse(string resourcePath)
    {
        ItemsFactory factory = new ItemsFactory();

        TextAsset data = Resources.Load(resourcePath) as TextAsset;
        if (data == null)
        {
            return factory;
        }

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(data.text);
        foreach (XmlNode node in doc.DocumentElement.SelectNodes("*"))
        {
            factory.AddCreator(node.Attributes["id"].Value.Trim(), _parsers[node.Name].Parse(node));
        }

        return factory;
    }
}
