using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Level files and the level/island arithmetic of the map. A level N is the file Level_N.xml that
/// a level update wrote into GlobalDataKeeper.runtime.updatesDirectory, else the one shipped as
/// the resource Levels/Level_N.
/// </summary>
public static class Common
{
    private const string ShippedLevelsPath = "Levels/Level_";

    /// <summary>
    /// How many levels exist from Level_1 on without a gap, updated or shipped.
    /// </summary>
    public static int getXMLLevelsCount()
    {
        int count = 0;
        while (File.Exists(getUpdatedLevelPath(count + 1)) || Resources.Load(ShippedLevelsPath + (count + 1)) != null)
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// A fresh object on every call, so each level slot keeps its own goal state. An updated file
    /// that cannot be read is logged and the shipped one is used; null when the level has no file.
    /// </summary>
    public static XMLLevelInfo getLevelInfoFromXML(int levelNumber)
    {
        string updatedPath = getUpdatedLevelPath(levelNumber);
        if (File.Exists(updatedPath))
        {
            try
            {
                return parseLevel(File.ReadAllText(updatedPath));
            }
            catch (Exception e)
            {
                Debug.LogError("Updated Level_" + levelNumber + ".xml not valid, the shipped level is used: " + e.Message);
            }
        }

        TextAsset shipped = Resources.Load(ShippedLevelsPath + levelNumber) as TextAsset;
        return shipped == null ? null : parseLevel(shipped.text);
    }

    public static int levelToIsland(int level)
    {
        return (level - 1) / OverallConsts.CountLevelsInPack + 1;
    }

    /// <summary>
    /// The first level of the island.
    /// </summary>
    public static int islandToLevel(int island)
    {
        return (island - 1) * OverallConsts.CountLevelsInPack + 1;
    }

    private static string getUpdatedLevelPath(int levelNumber)
    {
        return Path.Combine(GlobalDataKeeper.runtime.updatesDirectory, "Level_" + levelNumber + ".xml");
    }

    /// <summary>
    /// Format: &lt;level&gt; with &lt;width&gt;, &lt;height&gt; (optional: the row count), &lt;bubblesCount&gt;,
    /// &lt;bubblesField&gt; of &lt;row&gt;s (codes split by spaces, top row first, -1 empty),
    /// &lt;stars&gt; of three &lt;star nedeedPoints gainedBananas/&gt;,
    /// &lt;goal type param&gt;text&lt;/goal&gt;, and &lt;boosts&gt; / &lt;levelShopBoosts&gt; of
    /// &lt;boost currency price&gt;B_NAME&lt;/boost&gt; (currency and price optional, both or neither).
    /// Rows are padded with -1 to width and the field with empty rows to height.
    /// </summary>
    private static XMLLevelInfo parseLevel(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;

        XMLLevelInfo info = new XMLLevelInfo();

        List<List<int>> rows = new List<List<int>>();
        foreach (XmlNode rowNode in root.SelectNodes("bubblesField/row"))
        {
            List<int> row = new List<int>();
            foreach (string cell in rowNode.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                row.Add(int.Parse(cell, CultureInfo.InvariantCulture));
            }
            rows.Add(row);
        }

        info.width = readInt(root, "width");
        info.height = root.SelectSingleNode("height") == null ? rows.Count : readInt(root, "height");
        info.bubblesCount = readInt(root, "bubblesCount");

        for (int i = 0; i < info.height; i++)
        {
            List<int> row = new List<int>();
            for (int j = 0; j < info.width; j++)
            {
                row.Add(i < rows.Count && j < rows[i].Count ? rows[i][j] : -1);
            }
            info.bubblesField.Add(row);
        }

        foreach (XmlNode starNode in root.SelectNodes("stars/star"))
        {
            XMLStarInfo star = new XMLStarInfo();
            star.nedeedPoints = readIntAttribute(starNode, "nedeedPoints");
            star.gainedBananas = readIntAttribute(starNode, "gainedBananas");
            info.stars.Add(star);
        }

        XmlNode goalNode = root.SelectSingleNode("goal");
        if (goalNode != null)
        {
            info.goal.type = (GoalInfo.GoalType)Enum.Parse(typeof(GoalInfo.GoalType), readAttribute(goalNode, "type"));
            info.goal.param = readAttribute(goalNode, "param");
            info.goal.text = goalNode.InnerText.Trim();
        }

        info.boosts = readBoosts(root, "boosts");
        info.levelShopBoosts = readBoosts(root, "levelShopBoosts");

        return info;
    }

    /// <summary>
    /// Without currency/price the factory's defaults hold.
    /// </summary>
    private static List<Boost> readBoosts(XmlElement root, string listName)
    {
        List<Boost> boosts = new List<Boost>();
        foreach (XmlNode node in root.SelectNodes(listName + "/boost"))
        {
            string name = node.InnerText.Trim();
            string currencyName = readAttribute(node, "currency");
            boosts.Add(currencyName == null ? BoostFactory.createBoost(name)
                : BoostFactory.createBoost(name, (BoostInfo.CurrencyType)Enum.Parse(typeof(BoostInfo.CurrencyType), currencyName), readIntAttribute(node, "price")));
        }
        return boosts;
    }

    private static int readInt(XmlElement root, string name)
    {
        return int.Parse(root.SelectSingleNode(name).InnerText.Trim(), CultureInfo.InvariantCulture);
    }

    /// <summary>0 when the attribute is missing.</summary>
    private static int readIntAttribute(XmlNode node, string name)
    {
        string text = readAttribute(node, name);
        return text == null ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
    }

    private static string readAttribute(XmlNode node, string name)
    {
        XmlAttribute attribute = node.Attributes[name];
        return attribute == null ? null : attribute.Value.Trim();
    }
}
