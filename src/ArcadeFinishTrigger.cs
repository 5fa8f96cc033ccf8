/*
 * Ends an arcade run when a PlayableCharacter enters the trigger while GameplayData says the hero
 * is alive. It raises onTrigger, lets the character's rigidbody float with drag, then clears
 * isHeroAlive so later entries are ignored. Pressing R reloads the current scene.
 */
using UnityEngine;
using CylaLin.GameEvents;

public class ArcadeFinishTrigger : MonoBehaviour
{
    public Transform pointOfParticles1;
    public Transform pointOfParticles2;
    public ParticleSystem confettiParticles;

    public GameEvent onTrigger;

    public void Confetti()
    {
        confettiParticles.gameObject.SetActive(true);
        confettiParticles.transform.position = pointOfParticles1.position;
        // A single particle system serves both points: it is moved to each one in turn and emits
        // 20 particles there.
        confettiParticles.Emit(20);

        confettiParticles.transform.position = pointOfParticles2.position;
        confettiParticles.Emit(20);
    }

    void OnTriggerEnter(Collider _coll)
    {
        PlayableCharacter character = _coll.gameObject.GetComponent<PlayableCharacter>();

        if(character != null)
        {
            if(GameplayData.instance.isHeroAlive)
            {
                gameObject.GetComponent<BoxCollider>().enabled = false;
                onTrigger.OnEvent();

                Rigidbody body = _coll.gameObject.GetComponent<Rigidbody>();
                body.useGravity = false;
                // Assumes the entering object also has a Rigidbody; drag and angularDrag both
                // become 1.
                body.drag = body.angularDrag = 1;

                HeroPassive();
            }
        }
    }

    public void HeroPassive()
    {
        GameplayData.instance.isHeroAlive = false;
        if(AbstractPlayableCharacter.instance != null)
        {
            AbstractPlayableCharacter.instance.MakeImmortal();
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel( Application.loadedLevel ); // Restart current level
        }
    }
}
