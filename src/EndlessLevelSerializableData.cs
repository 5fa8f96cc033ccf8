/*
 * Holds the endless level's saved unlock flag and its highscore, kept as a string, and reads or
 * writes them as a file under the persistent data path through Serializer.
 */
using UnityEngine;
using CylaLin;

[System.Serializable]
public class EndlessLevelSerializableData
{
    public bool isUnlocked;
    public string highscore;

    // Null when nothing is saved under that file name.
    public static EndlessLevelSerializableData Load(string _filename)
    {
        return Serializer.Deserialize<EndlessLevelSerializableData>(Application.persistentDataPath + '/' + _filename);
    }

    public static void Save(EndlessLevelSerializableData _data, string _filename)
    {
        Serializer.Serialize(_data, Application.persistentDataPath + '/' + _filename);
    }
}
