/*
 * Opens the platform's leaderboard and achievement screens through Unity's Social API; the first
 * instance to wake becomes the shared one.
 */
using UnityEngine;

// The platform's game services: leaderboards and achievements screens.
public class ServicesManager : MonoBehaviour
{
    public static ServicesManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
