/*
 * Sets up the camera at scene start and can play an intro fly-in. Start chooses by state. With no
 * GameModeMessage, or on Next, the aspect component sizes the camera and destroys itself. On First
 * or NextAsNew, the camera jumps to a fixed intro pose and the default pose is saved. Animate then
 * eases position and size from the intro key to the default key in a coroutine. IsAnimated tells
 * callers whether that intro pose was set up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraProcedures : MonoBehaviour {
    public static CameraProcedures instance;

    public Camera cam;
    public AspectRatioCameraSize aspectCameraComponent;

    bool isAnimated;

    CameraKey introKey, defaultKey;

    /// <summary>
    /// Only the first instance is stored; later ones leave it unchanged.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start() {
        if (GameModeMessage.instance == null) {
            aspectCameraComponent.TweakAndDestroy();

            return;
        }
        // If MonoInitializator has no instance, nothing is set and isAnimated stays false.
        if (MonoInitializator.instance != null) {
            switch (MonoInitializator.instance.statement) {
                case MonoEnumState.First:
                case MonoEnumState.NextAsNew:
                    isAnimated = true;
                    defaultKey = new CameraKey();
                    defaultKey.position = cam.transform.localPosition;
                    // Reads the aspect-based size without applying it; the aspect component is not
                    // destroyed on this path.
                    defaultKey.size = aspectCameraComponent.CalculatedSize();
                    introKey = new CameraKey();
                    introKey.position = cam.transform.localPosition;
                    introKey.position.x = 2.93F;
                    introKey.position.y = 14.15F;
                    introKey.position.z = 1.16F;
                    introKey.ApplyToCamera(cam);
                    break;
                case MonoEnumState.Next:
                    isAnimated = false;
                    aspectCameraComponent.TweakAndDestroy();
                    break;
            }
        }
    }

    public bool IsAnimated() {
        return isAnimated;
    }

    public void Animate() {
        StartCoroutine(CoroutineCameraAnimation());
    }

    IEnumerator CoroutineCameraAnimation() {
        float _t = 0;
        Vector3 _pos = introKey.position;
        // Offsets are stored so that each frame's pose is the start plus the offset times _t; at
        // _t 0.5 the camera sits halfway between the keys.
        Vector3 _path = defaultKey.position - introKey.position;
        float _zoom = introKey.size;
        float _zoomPath = defaultKey.size - introKey.size;
        while (_t < 1F) {
            // Eases _t toward 1 by a tenth scaled by frame time; float rounding would stall it just
            // below 1, so it snaps to 1 once within a thousandth.
            _t = Mathf.Lerp(_t, 1F, Time.deltaTime * 10F);
            if (_t > 0.999F) _t = 1F;
            Vector3 _position = _pos + _path * _t;
            float _size = _zoom + _zoomPath * _t;
            cam.transform.localPosition = _position;
            cam.orthographicSize = _size;
            yield return null;
        }
        yield return null;
    }
}

public class CameraKey {
    public Vector3 position;
    public float size;

    public void ApplyToCamera(Camera _camera) {
        _camera.transform.localPosition = position;
        _camera.orthographicSize = size;
    }
}
