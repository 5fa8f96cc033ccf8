using UnityEngine;

// Where the player came to the coins store from.
public enum CoinsStoreEntry
{
    Gamble
}

/// <summary>
/// Carries the coins store's entry across the scene switch; the first copy persists and later
/// copies destroy themselves.
/// </summary>
public class CoinsStoreMessage : MonoBehaviour
{
    public static CoinsStoreMessage instance;

    public CoinsStoreEntry entry;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public static void CreateMessage(CoinsStoreEntry _entry)
    {
        var _go = new GameObject("Coins store message");
        var _message = _go.AddComponent<CoinsStoreMessage>();
        _message.entry = _entry;
    }
}
