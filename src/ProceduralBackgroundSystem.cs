using UnityEngine;

/// <summary>
/// Recycles its background pieces: each new point takes the next piece, in turn.
/// </summary>
public class ProceduralBackgroundSystem : MonoBehaviour {
    public static ProceduralBackgroundSystem instance;

    public Transform[] backgrounds;
    int _nextIndex;

    void Awake() {
        instance = this;
    }

    public void AddPoint(Vector3 _point) {
        backgrounds[_nextIndex].position = _point;
        _nextIndex = (_nextIndex + 1) % backgrounds.Length;
    }
}
