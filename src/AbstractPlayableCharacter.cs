/*
 * Base for the player-controlled character. It offers parameterless delegate hooks for jumps,
 * deaths, impacts and other events, which outside code can subscribe to and subclasses can raise.
 * It also holds an active flag, a time scale and a static reference to the last instance awakened.
 * Concrete subclasses supply the movement, explosion and avatar behaviour.
 */
using UnityEngine;

public delegate void CharacterDelegate();

public abstract class AbstractPlayableCharacter : MonoBehaviour {
    public CharacterDelegate onJump { get; set; }
    public CharacterDelegate onDeath { get; set; }
    public CharacterDelegate onSlowdown { get; set; }
    public CharacterDelegate onDramaticDeath { get; set; }
    public CharacterDelegate onWeakDeathImpact { get; set; }
    public CharacterDelegate onHardDeathImpact { get; set; }
    public CharacterDelegate onCoinCollectedWhenGettingAltitude { get; set; }
    public CharacterDelegate onTrampolineJump { get; set; }
    public CharacterDelegate onCharacterCollides { get; set; }
    public CharacterDelegate onCharacterTriggers { get; set; }
    public CharacterDelegate onCharacterKilledBySaw { get; set; }

    protected bool _isCharacterActive = true;
    public bool IsCharacterActive {
        get { return _isCharacterActive; }
        set { _isCharacterActive = value; }
    }

    /// <summary>
    /// Defaults to 1, and nothing in this base class reads it, so any effect comes from subclasses.
    /// </summary>
    protected float _timeScale = 1.0F;
    public float TimeScale {
        get { return _timeScale; }
        set { _timeScale = value; }
    }

    public Vector3 Position { get { return transform.position; } }

    /// <summary>
    /// Awake sets this with no null check, so if several characters exist, the last one awakened
    /// wins.
    /// </summary>
    public static AbstractPlayableCharacter instance;
    void Awake() {
        instance = this;
    }

    public abstract AbstractAbilities GetAbilities();
    public abstract void Jump();
    public abstract void SlowdownRotation();
    public abstract void MakeImmortal();
    public abstract void Explode(Vector3 _bombPosition);
    public abstract int GetCollisionCount();
    public abstract void MakeActionFace();
    public abstract void ParkourFullTwist();
    public abstract AbstractAvatar GetAvatar();
}
