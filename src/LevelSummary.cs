/// <summary>
/// One level: its save file name, scene, name on the debrief and price to unlock.
/// </summary>
[System.Serializable]
public class LevelSummary
{
    public string filename;
    public string sceneName;
    public string debriefName;
    public int price;
}
