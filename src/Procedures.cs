using UnityEngine;

/// <summary>
/// Scene-wide procedures other scripts call through the static reference.
/// </summary>
public class Procedures : MonoBehaviour {
    public static Procedures instance;

    public int qualityLevel;

    void Awake() {
        instance = this;
    }

    public void ShakeCameraHard() {
        CameraControl.instance.ShakeCameraStrong();
    }

    public void TweakQualityLevel() {
        QualitySettings.SetQualityLevel(qualityLevel);
    }
}
