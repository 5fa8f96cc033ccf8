/*
 * Plays named sound effects from one persistent AudioController. Each Sound maps a name to clips,
 * and Play finds the first Sound with that name and plays the clip at the given index on
 * sfxSource. Each PlayX helper plays index 0 of a fixed name. The first controller to wake becomes
 * the instance and survives scene loads, and any later one destroys its own object. Turning
 * isSfxEnabled off silences Play but leaves the ambient source alone.
 */
using UnityEngine;

/// <summary>
/// A named group of clips; AudioController plays one of them by index.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip[] clips;
}

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public AudioSource sfxSource;
    public AudioSource ambientSource;
    public bool isSfxEnabled = true;
    public Sound[] sounds;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy takes effect at the end of the frame, unlike DestroyImmediate, so this
            // duplicate still exists for the rest of the frame.
            Destroy(gameObject);
        }
    }

    // A name that no sound carries plays nothing.
    public void Play(string _name, int _index)
    {
        if (!IsSfxEnabled())
        {
            return;
        }
        foreach (Sound sound in sounds)
        {
            if (sound.name == _name)
            {
                // _index must lie within that Sound's clips, as 0 does for the helpers. When two
                // Sounds share a name, only the first is ever played.
                sfxSource.clip = sound.clips[_index];
                sfxSource.Play();
                return;
            }
        }
    }

    public bool IsSfxEnabled()
    {
        return isSfxEnabled;
    }

    public void StopGameplayAmbient()
    {
        ambientSource.Stop();
    }

    public void PlayUIButtonClick() { Play("UIButtonClick", 0); }
    public void PlayUITransitionWhoosh() { Play("UITransitionWhoosh", 0); }
    public void PlayTransitionWhoosh() { Play("TransitionWhoosh", 0); }
    public void PlayDebriefingPassableLitePopup() { Play("DebriefingPassableLitePopup", 0); }
    public void PlayDebriefPassableFullPopup() { Play("DebriefPassableFullPopup", 0); }
    public void PlayDebriefPassableFullStarReward() { Play("DebriefPassableFullStarReward", 0); }
    public void PlayDebriefPassableButtonsPopup() { Play("DebriefPassableButtonsPopup", 0); }
    public void PlayCoinCollecting() { Play("CoinCollecting", 0); }
    public void PlayTravelingCoinsSpawn() { Play("TravelingCoinsSpawn", 0); }
    public void PlayCashPurchasingSuccess() { Play("CashPurchasingSuccess", 0); }
    public void PlayTravelingEggImpact() { Play("TravelingEggImpact", 0); }
    public void PlayTravelingEggsSpawn() { Play("TravelingEggsSpawn", 0); }
    public void PlayRewardCoinsIncrease() { Play("RewardCoinsIncrease", 0); }
    public void PlayGamblingCoolPresent() { Play("GamblingCoolPresent", 0); }
}
