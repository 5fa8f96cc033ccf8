/*
 * Gathers the prize machine scene's visual cues behind one shared instance. Refunded coins are
 * spawned at coinSpawnPoint and later cleared all at once. The punch hint is shown or hidden, and
 * the button animations and machine fades are Animator triggers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prize machine scene's effects: refunded coins, the punch hint, the buttons' and machine's
/// animations, and the particles of a new character.
/// </summary>
public class GamblingAnimation : MonoBehaviour
{
    public static GamblingAnimation instance;

    // Each refunded coin adds itself here (RefundCoinLauncher).
    public List<GameObject> refundedCoins;
    public GameObject prefabOfRefundedCoin;
    public Transform coinSpawnPoint;

    public GameObject punchHelper;
    public Animator animatorComponent;
    public ParticleSystem particles;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SpawnRefundedCoin()
    {
        Instantiate(prefabOfRefundedCoin, coinSpawnPoint.position, coinSpawnPoint.rotation);
    }

    public void CleanAllCoins()
    {
        // Destroy removes each coin at the end of the frame. The list is cleared after the loop
        // and never during it, so the foreach is not disturbed.
        foreach (GameObject coin in refundedCoins)
        {
            Destroy(coin);
        }
        refundedCoins.Clear();
    }

    public void ShowPunchHelper()
    {
        punchHelper.SetActive(true);
    }

    public void HidePunchHelper()
    {
        punchHelper.SetActive(false);
    }

    /// <summary>
    /// The button methods and the fades all use one Animator, so its controller must define all six
    /// triggers.
    /// </summary>
    public void ButtonPlayHide()
    {
        animatorComponent.SetTrigger("playHide");
    }

    public void ButtonPlayPopup()
    {
        animatorComponent.SetTrigger("playPopup");
    }

    public void ButtonBackHide()
    {
        animatorComponent.SetTrigger("backHide");
    }

    public void ButtonBackShow()
    {
        animatorComponent.SetTrigger("backShow");
    }

    public void FadeMachineIn()
    {
        animatorComponent.SetTrigger("fadeIn");
    }

    public void FadeMachineOut()
    {
        animatorComponent.SetTrigger("fadeOut");
    }

    public void BurstParticles()
    {
        // Emits 30 particles at once, on top of whatever the system emits by itself.
        particles.Emit(30);
    }
}
