/*
 * Decides on Start what a character reward slot offers: the next locked character from storage, or
 * coins if none is returned. It shows either the character or the coin visuals and moves
 * rewardPivot to the matching centre. OnReward then either removes the shadow, spawns the
 * character under its pivot, saves it as purchased and emits sparks, or invokes onCoinsReward.
 */
using UnityEngine.Events;
using UnityEngine;

namespace EverydayReward{

public class PopupItemCharacter : MonoBehaviour
{
	public RectTransform rewardPivot;
	public GameObject characterPivot;
	public GameObject coinsAmountPivot;
	public GameObject newHeroLabel;
	public Vector2 centerPivotCharacter, centerPivotCoins;
	public RectTransform rectTransform;
	public Transform characterPivotTransform;
	public GameObject shadowCharacter;
	public PopupParticles particles;

	public bool debugCoinsReward;

	private CharactersStoreKit characterToReward;

	public UnityEvent onCoinsReward;

	void Start()
	{
		ProcessReward();
	}

	void ProcessReward()
	{
		GetAvailableCharacter();
		if(characterToReward == null){
			characterPivot.SetActive(false);
			newHeroLabel.SetActive(false);
			coinsAmountPivot.SetActive(true);

			rewardPivot.anchoredPosition = centerPivotCoins;
		}else{
			characterPivot.SetActive(true);
			newHeroLabel.SetActive(true);
			coinsAmountPivot.SetActive(false);

			rewardPivot.anchoredPosition = centerPivotCharacter;
		}
	}

	void GetAvailableCharacter()
	{
		// The choice is made once, at Start. OnReward uses this cached value even if the storage
		// changes later.
		characterToReward = Characters.Storage.Instance.NextLockedCharacter;
	}

	public void OnReward()
	{
		if(characterToReward != null){
			DestroyShadowCharacter();
			SpawnCharacter();
			SaveRewardedCharacter();
			EmitSparkParticles();
		}else{
			onCoinsReward.Invoke();
		}
	}

	void EmitSparkParticles()
	{
		particles.EmitSparks(rectTransform.anchoredPosition);
	}

	void EmitCoinsParticles()
	{
		particles.EmitCoins(rectTransform.anchoredPosition);
	}

	void SpawnCharacter()
	{
		// The character is created as a child of the pivot, with local position and rotation reset
		// so it sits exactly on the pivot.
		var instance = Instantiate(characterToReward, characterPivotTransform);
		instance.gameObject.transform.localPosition = Vector3.zero;
		instance.gameObject.transform.localRotation = Quaternion.identity;
	}

	void SaveRewardedCharacter()
	{
		// This builds a new record with _isPurchased set and saves it to the file that
		// Characters.Files maps from the character's uniqCharacter.
		var characterData = new CharacterSerializableData();
		characterData._isPurchased = true;
		CharacterSerializableData.Save(
			characterData,
			Characters.Files.GetFilenameByConcreteResultType(characterToReward.uniqCharacter)
		);
	}

	void DestroyShadowCharacter()
	{
		Destroy(shadowCharacter);
	}
}


}
