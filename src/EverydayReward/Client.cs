/*
 * Decides on Start whether the daily reward is due. If it is, the popup for the current index
 * appears after one second, and the new time and index are saved right away. When the popup
 * closes, OnRewardComplete fires and this object is destroyed. If the reward is not due,
 * OnRewardCancelled fires and the object is destroyed immediately.
 */
using UnityEngine;
using System.Collections;
using System;

namespace EverydayReward{

public class Client : MonoBehaviour
{
	public GameObject popupPrefab;

	private Conditions conditions;

	private EverydayRewardDelegate onRewardComplete;
	public EverydayRewardDelegate OnRewardComplete
	{
		set
		{
			onRewardComplete = value;
		}
		get
		{
			return onRewardComplete;
		}
	}

	private EverydayRewardDelegate onRewardCancelled;
	public EverydayRewardDelegate OnRewardCancelled
	{
		set
		{
			onRewardCancelled = value;
		}
		get
		{
			return onRewardCancelled;
		}
	}

	void Start()
	{
		conditions = new Conditions();
		if(conditions.IsTimeForReward()){
			RewardPrize();
			// GetIndex is evaluated when RewardPrize starts the coroutine, before SaveData
			// increments the index. The popup therefore shows the day being rewarded, not the next
			// one.
			SaveData();
		}else{
			CallbackCancelledDelegate();
			DestroyClient();
		}
	}


	#region REWARD
	void RewardPrize()
	{
		StartCoroutine(CoroutineSpawnPopup(conditions.GetIndex()));
	}

	IEnumerator CoroutineSpawnPopup(int _day)
	{
		yield return new WaitForSeconds(1);
		// The full Interval is passed as the popup countdown, because the next period starts from
		// the time just saved.
		InstantiatePopup(_day, conditions.Interval);
		yield return null;
	}

	void InstantiatePopup(int _day, TimeSpan _remainingTime)
	{
		var popupGameObject = Instantiate(popupPrefab);
		var popupComponent = popupGameObject.GetComponent<Popup>();
		popupComponent.ConfigurePopup(_day, _remainingTime);
		popupComponent.onPopupClosed = OnRewardPopupClosed;
	}

	void OnRewardPopupClosed()
	{
		CallbackCompleteDelegate();
		DestroyClient();
	}

	void DestroyClient()
	{
		Destroy(gameObject);
	}

	void CallbackCompleteDelegate()
	{
		if(onRewardComplete != null) onRewardComplete();
	}

	void CallbackCancelledDelegate()
	{
		if(onRewardCancelled != null) onRewardCancelled();
	}

	#endregion


	#region DATA
	void SaveData()
	{
		conditions.SaveData();
	}
	#endregion
}
}
