/*
 * Keeps the player's egg count in one object that survives scene loads and mirrors it to a file
 * under Application.persistentDataPath. The count is held as text and parsed on each read. The
 * first instance loads the file in Awake, and later copies destroy themselves. AddEggs changes
 * only memory, so its callers must call Save, while SpendEggs saves at once.
 */
using System;
using UnityEngine;
using CylaLin;

[System.Serializable]
public class EggsSerializableData
{
    public string value;
}

public class EggsStorage : MonoBehaviour 
{   
    public static EggsStorage instance;

    public string filename = "edata";

    /// <summary>
    /// Text form of the count; GetEggs turns null or malformed text into 0, and so does Load when
    /// no file is found.
    /// </summary>
    string amount = "0";

    void Awake() 
    {
        if (instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            Load();            
        }
        else {            
            DestroyImmediate(gameObject);                 
        }        
    }   

    public void SpendEggs(int _eggsToSpend) 
    {
        int newAmount = GetEggs();    
        newAmount -= _eggsToSpend;
        SetEggs(newAmount);

        Save();
    }

    public int GetEggs()
    {
        int eggsValue = 0;
        int.TryParse(amount, out eggsValue);
        return eggsValue;
    }

    public void SetEggs(int _value)
    {
        amount = _value.ToString();
    }

    public void AddEggs(int _value)
    {               
        int newAmount = GetEggs();   
        newAmount += _value;
        if (newAmount < 0) {
            newAmount = 0;
        }
        SetEggs(newAmount);
    }    

    public void Save() 
    {
        EggsSerializableData data = new EggsSerializableData();
        data.value = amount;

        Serializer.Serialize<EggsSerializableData>(data, Application.persistentDataPath + '/' + filename);
    }
    
    public void Load() 
    {
        EggsSerializableData data = Serializer.Deserialize<EggsSerializableData>(Application.persistentDataPath + '/' + filename);
        if (data != null) {
            amount = data.value;
        }
        else {
            amount = "0";
        }
    }

    /// <summary>
    /// AddComponent runs Awake immediately, so the new storage registers and loads before Create
    /// returns.
    /// </summary>
    public static void Create()
    {
        if (instance == null)
        {
            GameObject eggsStorage = new GameObject("Eggs Storage");
            eggsStorage.AddComponent<EggsStorage>();
        }
    }
}
