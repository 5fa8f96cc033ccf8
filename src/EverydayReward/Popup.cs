/*
 * Drives the daily reward popup. ConfigurePopup sets each item's status from its position relative
 * to the day, hides all items, and starts a countdown. ShowItems and FadeoutAllItems reveal or
 * fade items one at a time, 0.08 s apart. Reward forwards to the single rewarding item. OnClose
 * plays a click, triggers "hide" and raises the coins event only once. OnFadedOut calls
 * onPopupClosed and destroys the popup.
 */
using UnityEngine.UI;
using UnityEngine;
using CylaLin.GameEvents;
using System.Collections;
using System;

namespace EverydayReward{

public class Popup : MonoBehaviour
{
	public PopupItem[] items;
	private int day;
	public Animator animatorComponent;
	bool isEnabled = true;
	public Text timerLabel;
	public PopupDelegate onPopupClosed;
	private PopupItem rewardingItem;
	private TimeSpan remainingTime;
	public GameEvent eventOnCoinsValueChanged;

	public void ShowItems()
	{
		StartCoroutine(CoroutineShowItems());
	}

	IEnumerator CoroutineShowItems()
	{
		foreach(var item in items){
			item.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.08f);
		}
		yield return null;
	}

	public void Reward()
	{
		if(rewardingItem != null){
			rewardingItem.Reward();
		}
	}

	#region CONFIGURE
	void Awake()
	{
		ConfigureCanvasCamera();
	}

	void ConfigureCanvasCamera()
	{
		var c = gameObject.GetComponent<Canvas>();
		// The canvas renders through the main camera, 2 units in front of it.
		c.worldCamera = Camera.main;
		c.planeDistance = 2;
	}
	#endregion

	#region SOUND
	void Start()
	{
		PlayPopupSound();
	}

	void PlayPopupSound()
	{
		if(!AudioController.instance) return;
		AudioController.instance.Play("EverydayReward", 0);
	}
	#endregion

	public void ConfigurePopup(int _day, TimeSpan _remainingTime)
	{
		remainingTime = _remainingTime;
		day = _day;
		// For example, with day 2 and five items, items 0 and 1 are Complete, item 2 is Rewarding,
		// and items 3 and 4 are Pending. If day is not below the item count, no item is rewarding
		// and Reward does nothing.
		int local_day = 0;
		foreach(var item in items){
			if(local_day < day){
				item.Configure(Status.Complete);
			}else if(local_day == day){
				rewardingItem = item;
				item.Configure(Status.Rewarding);
			}else if(local_day > day){
				item.Configure(Status.Pending);
			}
			// Every item starts hidden; ShowItems reveals them.
			item.gameObject.SetActive(false);
			local_day++;
		}

		StartCoroutine(CoroutineTimer());
	}

	void HideAllItems()
	{
		foreach(var item in items){
			item.gameObject.SetActive(false);
		}
	}

	IEnumerator CoroutineTimer()
	{

		// One second is subtracted before the label is written, so 15:00:00 first shows 14 : 59 :
		// 59. The loop stops at zero.
		while(remainingTime > TimeSpan.Zero){
			remainingTime -= new TimeSpan(0,0,1);
			timerLabel.text = remainingTime.Hours+" : "+remainingTime.Minutes+" : "+remainingTime.Seconds;
			yield return new WaitForSeconds(1);
		}
		yield return null;
	}

	#region EVENTS
	public void FadeoutAllItems()
	{
		StartCoroutine(CoroutineFadeOutItems());
	}
	IEnumerator CoroutineFadeOutItems()
	{
		foreach(var item in items){
			item.Fadeout();
			yield return new WaitForSeconds(0.08f);
		}
		yield return null;
	}

	public void OnClose()
	{
		if(isEnabled){
			PlayButtonSound();
			isEnabled = false;
			animatorComponent.SetTrigger("hide");
			// The coins-changed event is raised when the popup closes, not when the coins are
			// added.
			eventOnCoinsValueChanged.OnEvent();
		}
	}

	void OnFadedOut()
	{
		// Client assigns this callback to finish the reward and destroy itself.
		if(onPopupClosed != null) onPopupClosed();
		Destroy(gameObject);
	}
	#endregion

	void PlayButtonSound(){
		if(AudioController.instance != null) AudioController.instance.PlayUIButtonClick();
	}

}
}
