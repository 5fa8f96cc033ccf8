/*
 * Loads and saves the player's statistics in one file under the persistent data folder through
 * CylaLin's Serializer; a read that gets null back creates and saves default counters.
 */
using UnityEngine;
using CylaLin;

public static class PlayerStatistics
{
    /// <summary>
    /// Starts with a slash because it is appended straight to the data path.
    /// </summary>
    private static string filename = "/pstat";

    // Fresh statistics are saved on the first read, when none exist yet.
    public static StatisticsSerializableData GetData()
    {
        StatisticsSerializableData data = Serializer.Deserialize<StatisticsSerializableData>(Application.persistentDataPath + filename);
        if (data == null)
        {
            data = new StatisticsSerializableData();
            Save(data);
        }
        return data;
    }

    public static void Save(StatisticsSerializableData _data)
    {
        Serializer.Serialize(_data, Application.persistentDataPath + filename);
    }
}
