/*
 * Avatar variant whose head is a physics body. It switches between a default face renderer and an
 * action face renderer. Setting the action face, or pressing A, kicks the head with a torque. It
 * can hide its skin objects and release its fragment rigidbodies, either flung by the avatar's
 * motion or blown away from a bomb point.
 */
using UnityEngine;

public class RagdollCharacterAvatar : AbstractAvatar {
    [Header("Character meshes")]
    public MeshRenderer defaultFace;
    public MeshRenderer actionFace;

    public Transform headOfAvatar;

    public Rigidbody[] breakingBodyFragments;
    public GameObject[] skinObjects;

    public Rigidbody headRigidBody;

    void Start() {
        // Unity's default cap on angular velocity is low (7 rad/s); raising it to 100 lets the
        // head spin fast when torqued.
        headRigidBody.maxAngularVelocity = 100f;
    }

    public override void SetDefaultAvatar() {
        DefaultFace();
    }
    public override void SetActionAvatar() {
        ActionFace();
        RagdollAction();
    }

    void ActionFace() {
        defaultFace.enabled = false;
        actionFace.enabled = true;
    }

    void DefaultFace() {
        defaultFace.enabled = true;
        actionFace.enabled = false;
    }

    void RagdollAction() {
        headRigidBody.AddTorque(0, 0, -5);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.A)) {
            RagdollAction();
        }
    }

    public override void HideAvatar() {
        foreach (var _skin in skinObjects) {
            _skin.SetActive(false);
        }
    }

    public override Rigidbody GetHeadRigidBody() {
        return headRigidBody;
    }

    /// <summary>
    /// Each fragment is reactivated and its renderer re-enabled. It is detached and made
    /// non-kinematic, then pushed by the value VAlgorithms.GetPointCentrifugalVelocity returns for
    /// its position around this transform, scaled by a random 50 to 100. Finally it is spun by the
    /// given angular velocity times a random 50 to 100.
    /// </summary>
    public override void UnhideAndThrowBodyParts(Vector3 _centerPosition, Vector3 _velocity, Vector3 _angularVelocity) {
        float min_force = 50;
        float max_force = 100;
        float min_torque = 50;
        float max_torque = 100;

        foreach (var _body in breakingBodyFragments) {
            _body.gameObject.SetActive(true);
            _body.gameObject.GetComponent<Renderer>().enabled = true;
            // Unparenting before turning off kinematic mode keeps the fragment from being carried
            // along by the avatar's hierarchy.
            _body.gameObject.transform.parent = null;

            _body.isKinematic = false;
            _body.AddForce(VAlgorithms
                .GetPointCentrifugalVelocity(transform.position, _velocity, _angularVelocity, _body.gameObject.transform.position, 0.12F
                ) * Random.Range(min_force, max_force));

            _body.AddTorque(_angularVelocity * Random.Range(min_torque, max_torque));
        }
    }

    /// <summary>
    /// Each fragment is pushed along the unit direction from the bomb to itself with a random force
    /// of 500 to 1499, because the integer Random.Range excludes the maximum. It also gets a random
    /// torque about world Z from -300 to 299.
    /// </summary>
    public override void UnhideAndExplodeBodyParts(Vector3 _bombPosition, float power, float angularPower) {
        int min_force_for_ouch = 500;
        int max_force_for_ouch = 1500;
        int min_normal_torque = -300;
        int max_normal_torque = 300;

        foreach (var _body in breakingBodyFragments) {
            _body.gameObject.SetActive(true);
            _body.gameObject.GetComponent<Renderer>().enabled = true;
            _body.gameObject.transform.parent = null;

            _body.isKinematic = false;
            // Normalizing makes the push size depend only on the random roll, not on how far the
            // fragment is from the bomb.
            Vector3 _normalRelative = (_body.gameObject.transform.position - _bombPosition).normalized;
            _normalRelative *= Random.Range(min_force_for_ouch, max_force_for_ouch);
            _body.AddForce(_normalRelative);
            _body.AddTorque(Vector3.forward * Random.Range(min_normal_torque, max_normal_torque));
        }
    }

    public override void LinkToTransform(Transform _transform) {
        transform.parent = _transform;
    }

    public override Transform GetHeadTransform() {
        return headOfAvatar;
    }
}
