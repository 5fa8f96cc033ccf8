/*
 * Drives the prize machine's Animator: each Play method sets one trigger (punched, action,
 * presentFlight, presentOpen or idle), and the first GamblingMachine to wake becomes the shared
 * instance. presentPivot marks where a new present is placed.
 */
using UnityEngine;

namespace Gambling
{
    /// <summary>
    /// The prize machine's model; its animation events reach GambleMaster (OnPresentDroped,
    /// OnPresentReachedCamera, OnGiftShowed).
    /// </summary>
    public class GamblingMachine : MonoBehaviour
    {
        public static GamblingMachine instance;

        public bool isPunchAllowed = true;
        public Animator animatorComponent;
        public Transform presentPivot;

        void Awake()
        {
            // A later machine keeps running, but the instance still points to the first.
            if (instance == null)
            {
                instance = this;
            }
        }

        public void PlayPunched()
        {
            animatorComponent.SetTrigger("punched");
        }

        public void PlayAction()
        {
            animatorComponent.SetTrigger("action");
        }

        public void PlayPresentFlight()
        {
            animatorComponent.SetTrigger("presentFlight");
        }

        public void PlayPresentOpen()
        {
            animatorComponent.SetTrigger("presentOpen");
        }

        public void PlayIdle()
        {
            animatorComponent.SetTrigger("idle");
        }

        // Where a new present sits on the machine.
        public Transform GetPresentTransform()
        {
            return presentPivot;
        }
    }
}
