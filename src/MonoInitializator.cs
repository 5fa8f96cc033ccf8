using UnityEngine;

// How the game was entered: a first launch, a new session, or a following scene.
public enum MonoEnumState
{
    First,
    NextAsNew,
    Next
}

public class MonoInitializator : MonoBehaviour
{
    public static MonoInitializator instance;

    public MonoEnumState statement;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
