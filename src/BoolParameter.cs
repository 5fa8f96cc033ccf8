using UnityEngine;

// A setting shared between scenes.
public class BoolParameter : ScriptableObject
{
    public bool value;
}
