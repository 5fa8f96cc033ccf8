using UnityEngine;

/// <summary>
/// Behaviour of a level segment that runs each time the segment is built.
/// </summary>
public abstract class AbstractPatternBehaviour : MonoBehaviour {
    public abstract void OnEachInitialization();
}
