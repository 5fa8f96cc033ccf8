/// <summary>
/// The player's progress counters, saved by PlayerStatistics.
/// </summary>
[System.Serializable]
public class StatisticsSerializableData
{
    // Finished levels needed before arcade mode can be offered.
    public const int levelsForArcadeMode = 5;

    private int levelsFinishedCount;
    private bool isArcadeModeUnlocked;
    private bool isPlayerNotifiedAboutArcadeMode;
    private int amountOfLaunches;

    public bool IsAppRated;
    // The rate popup waits until the launches reach this count.
    public int RateAppShownAt;

    public int GetLevelsFinishedCount()
    {
        return levelsFinishedCount;
    }

    public void SetLevelsFinishedCount(int _value)
    {
        levelsFinishedCount = _value;
    }

    public bool IsArcadeModeUnlocked()
    {
        return isArcadeModeUnlocked;
    }

    public bool IsFinishedLevelsEnoughtForArcadeMode()
    {
        return levelsFinishedCount >= levelsForArcadeMode;
    }

    public bool IsPlayerNotifiedAboutArcadeMode()
    {
        return isPlayerNotifiedAboutArcadeMode;
    }

    public void IsPlayerNotifiedAboutArcadeMode(bool _value)
    {
        isPlayerNotifiedAboutArcadeMode = _value;
    }

    public int GetAmountOfLaunches()
    {
        return amountOfLaunches;
    }
}
