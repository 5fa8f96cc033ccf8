/*
 * Holds the last won UniqueCharacter in a singleton that survives scene loads. Create builds a
 * fresh GameObject whose Awake claims the instance when none exists.
 */
using Characters;
using UnityEngine;

public class GambleMessage : MonoBehaviour
{
    public static GambleMessage instance;

    public UniqueCharacter lastWinnedCharacter;

    void Awake()
    {
        Singleton();
    }

    void Singleton()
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

    public static void Create(UniqueCharacter _lastWinnedCharacter)
    {
        var _go = new GameObject("Gamble message");
        var _message = _go.AddComponent<GambleMessage>();
        _message.lastWinnedCharacter = _lastWinnedCharacter;
    }
}
