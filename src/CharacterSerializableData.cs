/*
 * Records whether one character has been purchased, saved as one file per character under the
 * persistent data path through Serializer.
 */
using UnityEngine;
using CylaLin;

[System.Serializable]
public class CharacterSerializableData
{
    public bool _isPurchased;

    // Null when nothing is saved under that file name.
    public static CharacterSerializableData Load(string _filename)
    {
        return Serializer.Deserialize<CharacterSerializableData>(Application.persistentDataPath + '/' + _filename);
    }

    public static void Save(CharacterSerializableData _data, string _filename)
    {
        Serializer.Serialize(_data, Application.persistentDataPath + '/' + _filename);
    }
}
