using UnityEngine;

/// <summary>
/// A level segment; RandomPatterns places the next one at its exitPoint.
/// </summary>
public class Pattern : MonoBehaviour {
    public Transform exitPoint;

    public void Sleep() {
        gameObject.SetActive(false);
    }

    public void Wakeup() {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-arms the segment's objects (bombs) and runs its behaviours (collecting items).
    /// </summary>
    public void Reinitialize() {
        foreach (var _object in gameObject.GetComponentsInChildren<ReinitializableObject>(true)) {
            _object.Reinitialize();
        }
        foreach (var _behaviour in gameObject.GetComponentsInChildren<AbstractPatternBehaviour>(true)) {
            _behaviour.OnEachInitialization();
        }
    }
}
