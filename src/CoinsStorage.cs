/*
 * Keeps the coin total for the whole game in one persistent CoinsStorage. The total is held as a
 * string that GetCoins parses and SetCoins writes, and it is saved to a file under the persistent
 * data path. The first instance loads the file in Awake, and a later copy destroys itself at once.
 * SpendCoins saves; AddCoins and SetCoins do not, so each needs a Save afterwards for the change
 * to persist.
 */
using UnityEngine;
using CylaLin;

[System.Serializable]
public class CoinsSerializableData
{
    public string value;
}

/// <summary>
/// The coins purse, kept as EggsStorage keeps the eggs.
/// </summary>
public class CoinsStorage : MonoBehaviour 
{   
    public static CoinsStorage instance;

    public string filename = "cdata";

    string amount = "0";

    void Awake() 
    {
        if (instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            Load();            
        }
        else 
        {            
            DestroyImmediate(gameObject);                 
        }        
    }   

    public void SpendCoins(int _coinsToSpend) 
    {
        SetCoins(GetCoins() - _coinsToSpend);

        Save();
    }

    public int GetCoins()
    {
        int coinsValue = 0;
        // A string that does not parse reads as 0, because TryParse sets the value to 0 on
        // failure.
        int.TryParse(amount, out coinsValue);
        return coinsValue;
    }

    public void SetCoins(int _value)
    {
        amount = _value.ToString();
    }

    // Clamped to 0; does not save.
    public void AddCoins(int _value)
    {               
        int newAmount = GetCoins() + _value;
        if (newAmount < 0) 
        {
            newAmount = 0;
        }
        SetCoins(newAmount);
    }    

    public void Save() 
    {
        CoinsSerializableData data = new CoinsSerializableData();
        data.value = amount;

        Serializer.Serialize<CoinsSerializableData>(data, Application.persistentDataPath + '/' + filename);
    }
    
    public void Load() 
    {
        CoinsSerializableData data = Serializer.Deserialize<CoinsSerializableData>(Application.persistentDataPath + '/' + filename);
        if (data != null) 
        {
            amount = data.value;
        }
        else 
        {
            // A missing or unreadable file starts the purse at 0.
            amount = "0";
        }
    }
}
