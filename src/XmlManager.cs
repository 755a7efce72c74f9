/*
 * Saves and loads objects as XML files in a UserFile folder, under the data path in the editor and
 * the persistent data path elsewhere. Each method builds the path as folder plus name plus .xml,
 * so a name is passed without extension. Writing uses the caller's type, while loading
 * deserializes a GameData. Failures are logged and reported as false or null rather than thrown.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;


public class XmlManager
{
    private const string dataFolder = "/UserFile/";
    public XmlManager() { }
    /// <summary>
    /// object to xml file
    /// </summary>
    /// <returns><c>true</c>, if the file was written, <c>false</c> otherwise.</returns>
    /// <param name="name">Name.</param>
    /// <param name="userObject">User object.</param>
    /// <param name="type">Type.</param>
    public static bool ObjectToXml(string name, object userObject, Type type)
    {
        // A null object is rejected before any folder or file is touched.
        if (userObject == null)
        {
            Debug.Log("error:object is null,so you should return");
            return false;
        }
        try
        {
            //check folder
            string filePath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            // The folder is created on first save so the StreamWriter can open the file; an
            // existing file with the same name is overwritten.
            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(filePath + dataFolder);
            if (!folder.Exists)
            {
                folder.Create();
            }
            // The type should describe userObject; a mismatch makes Serialize throw, which the
            // catch turns into false.
            XmlSerializer serializer = new XmlSerializer(type);
            TextWriter file = new StreamWriter(filePath + dataFolder + name + ".xml");
            serializer.Serialize(file, userObject);
            file.Close();
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("create xml error:" + e.Message);
        }
        return false;
    }
    /// <summary>
    /// xml to object
    /// </summary>
    /// <returns>The game data, or null.</returns>
    /// <param name="name">Name.</param>
    /// <param name="type">Type.</param>
    public static GameData XmlToObject(string name, Type type)
    {
        try
        {
            string filePath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            System.IO.FileInfo info = new System.IO.FileInfo(filePath + dataFolder + name + ".xml");
            if (info.Exists)
            {
                // The type argument is not used here, so the file must hold a serialized GameData.
                XmlSerializer mySerializer = new XmlSerializer(typeof(GameData));
                using (FileStream myFileStream = new FileStream(filePath + dataFolder + name + ".xml", FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Returning inside the using block still closes the stream.
                    return (GameData)mySerializer.Deserialize(myFileStream);
                }
            }
            else
            {
                Debug.Log("xml is not exist,so return null");
            }
        }
        catch (Exception e)
        {
            Debug.Log("load xml data error:" + e.Message);
        }
        // Reached when the file is missing or reading failed.
        return null;
    }
    /// <summary>
    /// the xml file is exist or not.
    /// </summary>
    /// <returns><c>true</c>, if xml was existed, <c>false</c> otherwise.</returns>
    /// <param name="name">Name.</param>
    public static bool XmlExist(string name)
    {
        string filePath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
        System.IO.FileInfo info = new System.IO.FileInfo(filePath + dataFolder + name + ".xml");
        if (info.Exists)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true only when a file existed and was removed; a missing file or an error gives
    /// false.
    /// </summary>
    public static bool DeleteXml(string name)
    {
        try
        {
            string filePath = Application.isEditor ? Application.dataPath : Application.persistentDataPath;
            System.IO.FileInfo info = new System.IO.FileInfo(filePath + dataFolder + name + ".xml");
            if (info.Exists)
            {
                info.Delete();
                return true;
            }
            else
            {
                Debug.Log("xml is not exist");
                return false;
            }
        }
        catch (Exception e)
        {
            Debug.Log("delete error:" + e.Message);
        }
        return false;
    }
}
