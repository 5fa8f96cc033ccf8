/*
 * Records and rewinds rigidbody motion with the Space key. In every LateUpdate while not
 * rewinding, each listed body pushes its position, rotation and velocities onto its own stack.
 * Pressing Space makes the bodies kinematic, and each frame pops the latest snapshot back onto
 * them, so the motion plays in reverse. Releasing Space restores physics and resumes recording.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterRecorder : MonoBehaviour {


    public List<RecordingRigidbody> bodies;

    bool isRewinding;

    // Start is called before the first frame update
    void Start() {
        // The stacks are created here, and Start runs before the first LateUpdate, so recording
        // always has a stack to push to.
        foreach (var _body in bodies) {
            _body.Initialize();
        }
    }

    // Update is called once per frame
    void Update() {
    }


    void LateUpdate() {
        if (!isRewinding) {
            foreach (var _body in bodies) {
                _body.RecordFrame();
            }
        }
        // This is checked after recording, so on the frame Space goes down one snapshot is pushed
        // and then popped again in the same frame.
        if (Input.GetKeyDown(KeyCode.Space)) {
            isRewinding = true;
            foreach (var _body in bodies) {
                _body.body.isKinematic = true;
            }
        }
        if (isRewinding) {
            foreach (var _body in bodies) {
                _body.PopFrame();
            }
        }
        if (Input.GetKeyUp(KeyCode.Space)) {
            isRewinding = false;
            foreach (var _body in bodies) {
                _body.body.isKinematic = false;
            }
        }
    }
}

[System.Serializable]
public class RecordingRigidbody {
    public Rigidbody body;
    public Stack<RecordingData> data;

    public void Initialize() {
        data = new Stack<RecordingData>();
    }

    public void RecordFrame() {
        RecordingData _recDt = new RecordingData();
        _recDt.position = body.position;
        _recDt.rotation = body.rotation;
        _recDt.velocity = body.velocity;
        _recDt.angularVelocity = body.angularVelocity;
        data.Push(_recDt);
    }

    public void PopFrame() {
        // Once the stack is empty, the kinematic body simply holds its last restored state until
        // Space is released.
        if (data.Count == 0) {
            return;
        }
        RecordingData _recDt = data.Pop();
        body.position = _recDt.position;
        body.rotation = _recDt.rotation;
        body.velocity = _recDt.velocity;
        body.angularVelocity = _recDt.angularVelocity;
    }
}

public class RecordingData {
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 velocity;
    public Vector3 angularVelocity;
}
