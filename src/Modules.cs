using UnityEngine;

/// <summary>
/// Holds the prefabs of the shared menus and popups and makes them.
/// </summary>
public class Modules : MonoBehaviour
{
    public static Modules instance;

    public EverydayReward.Client everydayRewardPrefab;
    public GameObject arcadeNavMenuPrefab;
    public NavigationPopup levelsSelectingMenuPrefab;
    public GameObject transitionPrefab;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public EverydayReward.Client InstantiateEverydayReward()
    {
        return Instantiate(everydayRewardPrefab);
    }

    public void InstantiateArcadeNavMenu()
    {
        Instantiate(arcadeNavMenuPrefab);
    }

    public NavigationPopup InstantiateLevelsSelectingMenu()
    {
        return Instantiate(levelsSelectingMenuPrefab);
    }

    // Back to the passable levels store the player came from: hard or easy by the bookmark.
    public void InstantiateTransitionBackToAdventure()
    {
        Instantiate(transitionPrefab);

        Scenes store = Scenes.EasyLevelsStore;
        if (PassableStoreBookmark.instance != null && PassableStoreBookmark.instance.isHardMode)
        {
            store = Scenes.HardcoreLevelsStore;
        }
        TransitionController.Instance.SwitchScene(store);
    }
}
