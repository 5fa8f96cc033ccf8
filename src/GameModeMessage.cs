using UnityEngine;

public enum GameMode
{
    Passable,
    Endless,
    Arcade
}

/// <summary>
/// Carries the chosen game mode across scene loads; the first copy persists and later copies
/// destroy themselves.
/// </summary>
public class GameModeMessage : MonoBehaviour
{
    public static GameModeMessage instance;

    public GameMode currentGameMode;
    // -----------------------------------------------------------------------
    private void Awake()
    {
        if(GameModeMessage.instance == null)
        {
            GameModeMessage.instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            DestroyImmediate(this.gameObject);
        }
    }
}
