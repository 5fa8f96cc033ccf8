/*
 * A bomb armed by the first collision with an object on layer 8. It waits detonationTimer seconds,
 * then hits that object if it is still within damageRange. It also bursts particles, shows a decal
 * and shakes the camera. Afterwards it either destroys itself, leaving its decal and audio object
 * in the scene, or, with sleepForReinit set, only hides its graphics and collider. In that second
 * case Reinitialize can restore it and reset the lighter and decal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KillingBomb : ReinitializableObject {
    public bool sleepForReinit;

    public float damageRange;
    public float detonationTimer;
    public GameObject spriteOfDecal;
    public GameObject objectOfLighter;
    public GameObject objectOfIdleLighter;

    public AudioSource audioSource;
    /// <summary>
    /// Stops the bomb from re-arming: it is set on first contact and cleared only by Reinitialize.
    /// </summary>
    bool _isActivated;

    public AudioClip clipCharging;
    public AudioClip clipExplosion;

    public AudioClip[] clipDeadlyExplosion;

    public GameObject bombGraphics;
    public Collider bombCollider;

    public override void Reinitialize() {
        AwakeBomb();
        _isActivated = false;
        ResetLighter();
        HideDecal();
    }

    void OnCollisionEnter(Collision coll) {
        // Only colliders on layer 8 arm the bomb; all other collisions are ignored.
        if (coll.collider.gameObject.layer == 8) {
            Activate(coll.collider.gameObject);
        }
    }

    void Activate(GameObject _gameObject) {
        if (!_isActivated) {
            PlayChargingSound();
            _isActivated = true;
            StartCoroutine(Coroutine_Detonate(_gameObject));
        }
    }

    void PlayChargingSound() {
        if (AudioController.instance.IsSfxEnabled()) {
            audioSource.clip = clipCharging;
            audioSource.Play();
        }
    }

    void PlayExplodeSound() {
        if (AudioController.instance.IsSfxEnabled()) {
            audioSource.clip = clipExplosion;
            audioSource.Play();
        }
    }

    void PlayDeadlyExplosionSound() {
        if (AudioController.instance.IsSfxEnabled()) {
            // Random.Range with int arguments excludes the upper bound, so every index from 0 to
            // Length-1 can be picked.
            int randomIndex = Random.Range(0, clipDeadlyExplosion.Length);
            audioSource.clip = clipDeadlyExplosion[randomIndex];
            audioSource.Play();
        }
    }

    IEnumerator Coroutine_Detonate(GameObject _gameObject) {
        ChangeLighterToCharged();
        yield return new WaitForSeconds(detonationTimer);
        ExplodeCharacter(_gameObject);
        BurstParticles();
        ShowDecal();
        // The decal and audio source are unparented before Destroy so they are not destroyed with
        // the bomb, and the explosion sound keeps playing.
        if (!sleepForReinit) {
            DropDecalOnGround();
            DropAudioObject();
            DestroyBomb();
        } else {
            SleepBomb();
        }
        Procedures.instance.ShakeCameraHard();
        yield return null;
    }

    void ChangeLighterToCharged() {
        objectOfIdleLighter.SetActive(false);
        objectOfLighter.SetActive(true);
    }

    void ResetLighter() {
        objectOfIdleLighter.SetActive(true);
        objectOfLighter.SetActive(false);
    }

    void ExplodeCharacter(GameObject _gameObject) {
        // Distance is measured at detonation, not at contact, so an object that has moved out of
        // range only hears the plain explosion and is not exploded.
        if (Vector3.Distance(_gameObject.transform.position, transform.position) <= damageRange) {
            AbstractPlayableCharacter _character = _gameObject.GetComponent<AbstractPlayableCharacter>();
            if (_character != null) {
                // The deadly clip plays only while GameplayData reports the hero alive; Explode is
                // called in both cases.
                if (GameplayData.instance.isHeroAlive) {
                    PlayDeadlyExplosionSound();
                } else {
                    PlayExplodeSound();
                }
                _character.Explode(transform.position);
            }
        } else {
            PlayExplodeSound();
        }
    }

    void BurstParticles() {
        Particles.instance.EmitExplosionParticles(transform.position);
    }

    void DropDecalOnGround() {
        spriteOfDecal.transform.parent = null;
    }

    void ShowDecal() {
        spriteOfDecal.SetActive(true);
    }

    void HideDecal() {
        spriteOfDecal.SetActive(false);
    }

    void DropAudioObject() {
        audioSource.gameObject.transform.parent = null;
    }

    void DestroyBomb() {
        Destroy(gameObject);
    }

    void SleepBomb() {
        // Hiding graphics and collider keeps the object alive so Reinitialize can bring it back.
        bombGraphics.SetActive(false);
        bombCollider.enabled = false;
    }

    void AwakeBomb() {
        bombGraphics.SetActive(true);
        bombCollider.enabled = true;
    }


    void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, damageRange);
    }
}
