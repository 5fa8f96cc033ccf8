/*
 * Fits an orthographic camera's size to the screen's aspect ratio. In play mode, TweakAndDestroy
 * applies the size once and then removes the component. In the editor, Update keeps reapplying it
 * while editorTweak is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectRatioCameraSize : MonoBehaviour {
    public bool autoStart;
    public bool editorTweak;
    public Camera cam;
    public float desiredSize;
    public float desiredAspect;
    private float calculatedSize;

    void Start() {
        if (autoStart) {
            TweakAndDestroy();
        }
    }

    void ProcessSize() {
        cam.orthographicSize = CalculatedSize();
    }

    public float CalculatedSize() {
        float _floatAspect = (float)Screen.width / Screen.height;
        // The size is width-based: desiredSize 10 at 1920x1080 (aspect about 1.78) gives about
        // 5.63, so wider screens get a smaller size.
        calculatedSize = desiredSize / _floatAspect;
        return calculatedSize;
    }

    public void TweakAndDestroy() {
        ProcessSize();
        if (Application.isPlaying) {
            Destroy(this);
        }
    }

    void Update() {
        //only play if editor and not playing
        if (!Application.isPlaying && editorTweak) {
            ProcessSize();
        }
    }
}
