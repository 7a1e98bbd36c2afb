/*
 * Saves and loads objects as files with a binary formatter, logging serialization failures and
 * rethrowing them; the file stream is closed on every path.
 */
using System.IO;
using UnityEngine;

public static class BinarySaver
{
    public static void Save(object obj, string fileName)
    {
        // FileMode.Create overwrites any existing file of the same name.
        FileStream file = new FileStream(fileName, FileMode.Create);
        var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        try
        {
            bf.Serialize(file, obj);
        }
        catch (System.Runtime.Serialization.SerializationException ex)
        {
            Debug.Log("Failed to serialize. Reason: " + ex.Message);
            // Rethrows after logging, so callers still see the failure.
            throw;
        }
        finally
        {
            file.Close();
        }
    }

    public static object Load(string fileName)
    {
        if (File.Exists(fileName))
        {
            FileStream file = new FileStream(fileName, FileMode.Open);
            object obj = null;
            try
            {
                var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                obj = bf.Deserialize(file);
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
        // A missing file gives null, not an exception, so callers must null-check the result.
        return null;
    }
}
