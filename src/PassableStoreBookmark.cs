using UnityEngine;

/// <summary>
/// Remembers which passable levels store the player is in (easy or hard) and its current level.
/// </summary>
public class PassableStoreBookmark : MonoBehaviour
{
    public static PassableStoreBookmark instance;

    public bool isHardMode;
    // The store's current level index.
    public int currentItem;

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

    public void GoNextItem()
    {
        currentItem++;
    }
}
