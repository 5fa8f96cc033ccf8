/*
 * Keeps a static handle that plays the "strong" or "weak" clip of a shaking Animation on request.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    public Animation shakingAnimation;

    public static CameraControl instance;

    void Awake() {
        instance = this;
    }

    public void ShakeCameraStrong() {
        shakingAnimation.Play("strong");
    }

    public void ShakeCameraWeak() {
        shakingAnimation.Play("weak");
    }
}
