/*
 * Holds one adventure level's saved progress, its stars and unlock flag, and reads or writes it as
 * a file under the persistent data path through Serializer.
 */
using UnityEngine;
using CylaLin;

[System.Serializable]
public class AdventureLevelSerializableData
{
    public int starsAchieved;
    public bool isUnlocked;

    // Null when nothing is saved under that file name.
    public static AdventureLevelSerializableData Load(string _filename)
    {
        return Serializer.Deserialize<AdventureLevelSerializableData>(Application.persistentDataPath + '/' + _filename);
    }

    public static void Save(AdventureLevelSerializableData _data, string _filename)
    {
        Serializer.Serialize(_data, Application.persistentDataPath + '/' + _filename);
    }
}
