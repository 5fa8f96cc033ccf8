using UnityEngine;
using EverydayCollecting;

/// <summary>
/// The hero: a rigid body that wears an avatar and carries its abilities.
/// </summary>
public class PlayableCharacter : AbstractPlayableCharacter {
    public AbstractAvatar avatar;
    public AbstractAbilities abilities;
    public Rigidbody rigidBody;

    public float jumpForce = 500;
    public float slowdownFactor = 0.5F;
    public float fullTwistTorque = 10;
    // Handed to the avatar's explosion.
    public float explosionPower, explosionAngularPower;

    bool _isImmortal;

    // A run starts with the hero: alive, at normal speed.
    void Start() {
        GameplayData.instance.ResetValues();
        GameplayData.instance.ResetGameSpeed();
    }

    public override AbstractAbilities GetAbilities() {
        return abilities;
    }

    public override AbstractAvatar GetAvatar() {
        return avatar;
    }

    public override void Jump() {
        rigidBody.AddForce(Vector3.up * jumpForce);
        if (onJump != null) onJump();
    }

    public override void SlowdownRotation() {
        rigidBody.angularVelocity *= slowdownFactor;
        if (onSlowdown != null) onSlowdown();
    }

    /// <summary>
    /// Later blasts leave the hero whole.
    /// </summary>
    public override void MakeImmortal() {
        _isImmortal = true;
    }

    public override void Explode(Vector3 _bombPosition) {
        if (_isImmortal) return;
        GameplayData.instance.isHeroAlive = false;
        avatar.HideAvatar();
        avatar.UnhideAndExplodeBodyParts(_bombPosition, explosionPower, explosionAngularPower);
        if (onDeath != null) onDeath();
    }

    public override int GetCollisionCount() {
        return GameplayData.instance.GetCollisionCount();
    }

    public override void MakeActionFace() {
        avatar.SetActionAvatar();
    }

    /// <summary>
    /// Clockwise kick about Z, the same sense as the ragdoll head's.
    /// </summary>
    public override void ParkourFullTwist() {
        rigidBody.AddTorque(0, 0, -fullTwistTorque);
    }

    void OnTriggerEnter(Collider _coll) {
        if (onCharacterTriggers != null) onCharacterTriggers();
        EverydayCollectableItem _item = _coll.gameObject.GetComponent<EverydayCollectableItem>();
        if (_item != null) _item.InteractWithCharacter();
    }
}
