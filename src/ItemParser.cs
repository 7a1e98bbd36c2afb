/*
 * Declares a contract that turns one XmlNode into an ItemCreator.
 */
using System.Xml;

public interface ItemParser
{
    ItemCreator Parse( XmlNode node );
}
