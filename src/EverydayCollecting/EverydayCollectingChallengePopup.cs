/*
 * Runs the collecting-challenge completion popup. Start reports the challenge complete, reads the
 * remaining time, destroys the challenge, grants 200 coins and starts a once-a-second countdown
 * label. The coin label starts from the stored total read before the 200 are added, and then
 * counts up 10 at a time as spawned coins reach their target. Closing clears isEnabled, which ends
 * the timer loop and triggers the hide animation. OnFadedOut then calls the onDestroyed callback
 * and destroys the popup.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System;

namespace EverydayCollecting{

public class EverydayCollectingChallengePopup : MonoBehaviour
{
	public Animator animatorComponent;
	public CanvasTravelingObjectSpawner coinsSpawner;
	public Text coinsLabel, timerLabel;
	public float coinsSpawnRadius;
	private EverydayCollectingChallengePopupDelegate onDestroyed;
	public ParticleSystem rewardParticles, starParticles;

	private int coins;
	bool isEnabled = true;
	IEnumerator timerCoroutine;

	private Sound _soundCoinUI, _soundCollectingReward;
	private TimeSpan _remainingTime;
	private DateTime _popupTime;

	public EverydayCollectingChallengePopupDelegate OnDestroyed
	{
		set
		{
			onDestroyed = value;
		}
		get
		{
			return onDestroyed;
		}
	}

	private void Start()
	{
		// The order here matters. The remaining time is read before DestroyChallenge is called.
		// ProcessCoinsUI reads the coin total before RewardCoins adds 200, so the label starts at
		// the old value.
		SaveCollectingChallengeData();
		GetRemainingTime();
		DestroyChallenge();
		HandleSpawnerCoinsDelegate();
		ProcessCoinsUI();
		RewardCoins();
		ProcessTimer();
		PlayTransitionSound();
	}

	private void RewardCoins()
    {
		if(CoinsStorage.instance != null){
			CoinsStorage.instance.AddCoins(200);
			CoinsStorage.instance.Save();
		}
    }

    private void GetRemainingTime()
    {
		if(CollectingChallenge.instance != null){
			
			_remainingTime = CollectingChallenge.instance.GetRemainingTime();

		}else{
			// This fixed span is used when no challenge instance exists, so the timer label still
			// has something to count down.
			_remainingTime = new TimeSpan(6,6,6);
		}

		// The countdown end is _popupTime + _remainingTime, fixed here once. UpdateTimerLabel
		// recomputes from the clock on each tick instead of decrementing.
		_popupTime = System.DateTime.Now;
    }

    private void DestroyChallenge()
    {
		if(CollectingChallenge.instance != null){
			CollectingChallenge.instance.DestroyChallenge();
		}
    }

    private void SaveCollectingChallengeData()
	{
		if(!CollectingChallenge.instance) return;
		CollectingChallenge.instance.OnChallengeComplete();
	}

    #region TIMER
    void ProcessTimer()
	{
		timerCoroutine = CoroutineTimer();
		StartCoroutine(timerCoroutine);
	}
	IEnumerator CoroutineTimer()
	{
		// The loop runs until OnCloseButton sets isEnabled to false. The label refreshes once per
		// second until then.
		while(isEnabled){
			UpdateTimerLabel();
			yield return new WaitForSeconds(1);
		}
		yield return null;
	}
	#endregion

	#region SOUND
	void PlayTransitionSound()
	{
		AudioController.instance.PlayUITransitionWhoosh();
	}

	public void PlayRewardSound()
	{
		AudioController.instance.Play("CollectingReward", 0);
	}
	#endregion

	void UpdateTimerLabel()
	{
		// For example, with 2h remaining at popup time and 90 seconds elapsed, the label shows 1 :
		// 58 : 30. Negative results are clamped so the label stops at 0 : 0 : 0.
		var remaining = _popupTime + _remainingTime - System.DateTime.Now;
		if(remaining < TimeSpan.Zero){
			remaining = TimeSpan.Zero;
		}

		timerLabel.text = remaining.Hours + " : " + remaining.Minutes + " : " + remaining.Seconds;
	}

	void HandleSpawnerCoinsDelegate()
	{
		coinsSpawner.onFinished = OnCoinReachedTarget;
	}

	void OnCoinReachedTarget()
	{
		// OnReward spawns 20 coins at 10 each, which totals 200. That matches what RewardCoins
		// added, so the label ends on the saved total.
		coins += 10;
		UpdateCoinsUI();
		PlayCoinUISound();
	}

	void ProcessCoinsUI()
	{
		if(CoinsStorage.instance != null) coins = CoinsStorage.instance.GetCoins();
		UpdateCoinsUI();
	}

	void UpdateCoinsUI()
	{
		coinsLabel.text = ""+coins;
	}

	void PlayCoinUISound()
	{
		AudioController.instance.PlayCoinCollecting();
	}

	public void OnReward()
	{
		coinsSpawner.SpawnObjectsCircular(20, coinsSpawnRadius);
		SpawnParticles();
	}

	void SpawnParticles()
	{
		rewardParticles.Emit(20);
	}

	public void SpawnStarParticles()
	{
		starParticles.Emit(15);
	}

	public void OnCloseButton()
	{
		// This guard makes repeated taps play the click and trigger "hide" only once.
		if(isEnabled){
			PlayButtonSound();
			isEnabled = false;
			AnimateFadeOut();
		}
	}

	void AnimateFadeOut()
	{
		animatorComponent.SetTrigger("hide");
	}

	public void OnFadedOut()
	{
		DestroyPopup();
	}

	void DestroyPopup()
	{
		// The callback, if set, runs before the GameObject is destroyed.
		if(onDestroyed != null) onDestroyed();
		Destroy(gameObject);
	}

	void PlayButtonSound()
	{
		if(AudioController.instance != null) AudioController.instance.PlayUIButtonClick();
	}
}

}
