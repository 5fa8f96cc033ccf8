using UnityEngine;

// A setting shared between scenes.
public class IntParameter : ScriptableObject
{
    public int value;
}
