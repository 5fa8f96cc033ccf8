/*
 * Snaps to the target at Start, then each physics step moves toward it with a Lerp whose fraction
 * is frame time times speed.
 */
using UnityEngine;

public class FollowToObject : MonoBehaviour {
    public Transform targetObj;
    public float speed;

    void Start() {
        ResetPosition();
    }

    void FixedUpdate() {
        Follow();
    }

    void Follow() {
        if (targetObj != null) {
            transform.position = Vector3.Lerp(transform.position, targetObj.position, Time.deltaTime * speed);
        }
    }

    public void ResetPosition() {
        transform.position = targetObj.position;
    }
}
