/*
 * Saves and loads objects as XML with a serializer built for the type parameter, logging
 * SerializationException before rethrowing it and always closing the file.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public static class XMLSaver<ObjectType>
{
    public static void Save(object obj, string fileName)
    {
        // StreamWriter creates the file or overwrites an existing one.
        StreamWriter file = new StreamWriter(fileName);
        try
        {
            // The serializer is built for ObjectType, not for the runtime type of obj.
            XmlSerializer xml = new XmlSerializer(typeof(ObjectType));
            xml.Serialize(file, obj);
        }
        catch (System.Runtime.Serialization.SerializationException ex)
        {
            Debug.Log("Failed to serialize. Reason: " + ex.Message);
            throw;
        }
        finally
        {
            file.Close();
        }
    }

    public static ObjectType Load(string fileName)
    {
        if (File.Exists(fileName))
        {
            StreamReader file = new StreamReader(fileName);
            ObjectType obj;
            try
            {
                XmlSerializer xml = new XmlSerializer(typeof(ObjectType));
                XmlTextReader reader = new XmlTextReader(file);
                // A null resolver keeps DTDs and external entities named in the file from being
                // fetched.
                reader.XmlResolver = null;
                obj = (ObjectType)xml.Deserialize(reader);
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                Debug.Log("Failed to deserialize. Reason: " + ex.Message);
                throw;
            }
            finally
            {
                file.Close();
            }
            return obj;
        }
        // A missing file returns the type's default value, which is null for reference types,
        // rather than throwing.
        return default(ObjectType);
    }
}
