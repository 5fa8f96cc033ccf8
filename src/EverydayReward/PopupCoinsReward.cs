/*
 * Adds coinsToReward to CoinsStorage and saves it, if storage exists. It then emits coin and/or
 * spark particles, as flagged, at this element's anchored position through the shared
 * PopupParticles. The particles are emitted even when storage is absent.
 */
using UnityEngine;

namespace EverydayReward{

public class PopupCoinsReward : MonoBehaviour
{
	public int coinsToReward;
	public PopupParticles popupParticles;
	public bool shouldEmitCoinsParticles, shouldEmitSparksParticles;
	public RectTransform rectTransform;

	public void RewardCoins()
	{
		AddCoinsToStorage();
		EmitParticles();
	}

	void AddCoinsToStorage()
	{
		if(CoinsStorage.instance != null){
			CoinsStorage.instance.AddCoins(coinsToReward);
			CoinsStorage.instance.Save();
		}
	}

	void EmitParticles()
	{
		if(shouldEmitCoinsParticles){
			popupParticles.EmitCoins(rectTransform.anchoredPosition);
		}
		
		if(shouldEmitSparksParticles){
			popupParticles.EmitSparks(rectTransform.anchoredPosition);
		}
	}
}
}
