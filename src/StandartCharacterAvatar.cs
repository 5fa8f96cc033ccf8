/*
 * Avatar variant without a head physics body. Its default and action looks are separate mesh
 * objects switched on and off. GetHeadRigidBody returns null. Its death handling matches the
 * ragdoll avatar's: it hides the meshes and releases fragment rigidbodies to be thrown or
 * exploded.
 */
using UnityEngine;

public class StandartCharacterAvatar : AbstractAvatar {
    [Header("Character meshes")]
    public GameObject mesh_avatar_default;
    public GameObject mesh_avatar_action;

    public Transform headOfAvatar;

    public Rigidbody[] breakingBodyFragments;

    public override void SetDefaultAvatar() {
        mesh_avatar_action.SetActive(false);
        mesh_avatar_default.SetActive(true);
    }

    public override Rigidbody GetHeadRigidBody() {
        return null;
    }

    public override void SetActionAvatar() {
        mesh_avatar_action.SetActive(true);
        mesh_avatar_default.SetActive(false);
    }

    public override void HideAvatar() {
        // The renderers are disabled as well as the objects deactivated, so a later
        // SetDefaultAvatar or SetActionAvatar reactivates an object that still stays invisible.
        mesh_avatar_default.GetComponent<Renderer>().enabled = false;
        mesh_avatar_action.GetComponent<Renderer>().enabled = false;

        mesh_avatar_action.SetActive(false);
        mesh_avatar_default.SetActive(false);
    }

    /// <summary>
    /// Each fragment is reactivated with its renderer re-enabled, detached and made non-kinematic.
    /// It is pushed by the centrifugal velocity VAlgorithms computes for its position around this
    /// transform, with 0.12 as the last argument, scaled by a random 50 to 100. Its torque is the
    /// angular velocity times a random 50 to 100.
    /// </summary>
    public override void UnhideAndThrowBodyParts(Vector3 _centerPosition, Vector3 _velocity, Vector3 _angularVelocity) {
        float min_force = 50;
        float max_force = 100;
        float min_torque = 50;
        float max_torque = 100;

        foreach (Rigidbody _body in breakingBodyFragments) {
            _body.gameObject.SetActive(true);
            _body.gameObject.GetComponent<Renderer>().enabled = true;
            // The fragment is detached before physics takes over, so it no longer follows the
            // avatar's transform.
            _body.gameObject.transform.parent = null;

            _body.isKinematic = false;
            _body.AddForce(VAlgorithms
                .GetPointCentrifugalVelocity(transform.position, _velocity, _angularVelocity, _body.gameObject.transform.position, 0.12F) 
                * Random.Range(min_force, max_force));

            _body.AddTorque(_angularVelocity * Random.Range(min_torque, max_torque));
        }
    }
    /// <summary>
    /// Each fragment flies straight away from the bomb point with a random force of 500 to 1499,
    /// since the integer Random.Range excludes the maximum. Its torque about world Z is a random
    /// -300 to 299.
    /// </summary>
    public override void UnhideAndExplodeBodyParts(Vector3 _bombPosition, float power, float angularPower) {
        int min_force_for_ouch = 500;
        int max_force_for_ouch = 1500;
        int min_normal_torque = -300;
        int max_normal_torque = 300;

        foreach (Rigidbody _body in breakingBodyFragments) {
            _body.gameObject.SetActive(true);
            _body.gameObject.GetComponent<Renderer>().enabled = true;
            _body.gameObject.transform.parent = null;

            _body.isKinematic = false;
            // The direction is normalized, so the force does not grow or shrink with the
            // fragment's distance from the bomb.
            Vector3 _normalRelative = (_body.gameObject.transform.position - _bombPosition).normalized;
            _normalRelative *= Random.Range(min_force_for_ouch, max_force_for_ouch);
            _body.AddForce(_normalRelative);
            _body.AddTorque(Vector3.forward * Random.Range(min_normal_torque, max_normal_torque));
        }
    }

    public override void LinkToTransform(Transform _transform) {
        transform.parent = _transform;
    }

    public override Transform GetHeadTransform()
    {
        return headOfAvatar;
    }
}
