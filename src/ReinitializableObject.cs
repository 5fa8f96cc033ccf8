using UnityEngine;

/// <summary>
/// A part of a level segment that is restored each time the segment is built again.
/// </summary>
public abstract class ReinitializableObject : MonoBehaviour {
    public abstract void Reinitialize();
}
