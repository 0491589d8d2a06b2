using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Saves [Serializable] objects, one binary file per name, in a "Save" folder of its own under
/// persistentDataPath, apart from the downloaded *.cr worlds and the screenshot.
/// </summary>
public static class FileData
{
    static string Folder
    {
        get { return Path.Combine(Application.persistentDataPath, "Save"); }
    }

    public static void SaveFile<T>(T data, string name)
    {
        Directory.CreateDirectory(Folder);
        using (FileStream file = File.Create(Path.Combine(Folder, name)))
        {
            new BinaryFormatter().Serialize(file, data);
        }
    }

    /// <summary>
    /// Returns default(T) (null) when no file has that name; a corrupt file throws.
    /// </summary>
    public static T LoadFile<T>(string name)
    {
        string path = Path.Combine(Folder, name);
        if (!File.Exists(path))
        {
            return default(T);
        }
        using (FileStream file = File.OpenRead(path))
        {
            return (T)new BinaryFormatter().Deserialize(file);
        }
    }

    /// <summary>
    /// The names given to SaveFile, for the files still held.
    /// </summary>
    public static List<string> GetNamesFile()
    {
        List<string> names = new List<string>();
        if (Directory.Exists(Folder))
        {
            foreach (string path in Directory.GetFiles(Folder))
            {
                names.Add(Path.GetFileName(path));
            }
        }
        return names;
    }

    public static void ClearSaveFile()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }
}
