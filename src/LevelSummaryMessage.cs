using UnityEngine;

/// <summary>
/// Carries the chosen level across scene loads; the first copy persists and later copies destroy
/// themselves.
/// </summary>
public class LevelSummaryMessage : MonoBehaviour
{
    public static LevelSummaryMessage instance;

    public LevelSummary summary;
    // -----------------------------------------------------------------------
    private void Awake()
    {
        if(LevelSummaryMessage.instance == null)
        {
            LevelSummaryMessage.instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            DestroyImmediate(this.gameObject);
        }
    }
    // -----------------------------------------------------------------------
    public static void GenerateLevelSummaryMessage(LevelSummary _summary)
    {
        var _go = new GameObject("Level summary message");
        var _message = _go.AddComponent<LevelSummaryMessage>();
        _message.summary = _summary;
    }
}
