/*
 * Shows the collecting challenge progress as "collected/target" text. The first instance registers
 * itself in the static instance field. Awake fills the label without animating. UpdateValue()
 * plays a sound, rereads the counts and triggers the "add" animation.
 */
using UnityEngine.UI;
using UnityEngine;

namespace EverydayCollecting{

public class EverydayCollectingChallengeUI : MonoBehaviour
{
	public static EverydayCollectingChallengeUI instance;

	public Animator animatorComponent;
	public Text label;
	public Transform iconTransform;
	private Sound _soundOnItemReached;

	void Awake()
	{
		Singleton();
		ReadData();
	}

	void Singleton()
	{
		// Only the first instance is registered. Later ones keep running but cannot be reached
		// through instance.
		if(instance == null){
			instance = this;
		}
	}

	void ReadData()
	{
		UpdateValue(CollectingChallenge.instance.ItemsCollected, CollectingChallenge.instance.ItemsToCollect, false);
	}

	public void UpdateValue()
	{
		PlaySound();
		ReadData();
		Animate();
	}

	public void UpdateValue(int _itemsCollected, int _itemsToCollect, bool _shouldAnimate)
	{
		// For example, 3 of 10 gives "3/10".
		label.text = ""+_itemsCollected+"/"+_itemsToCollect;
		if(_shouldAnimate) Animate();
	}

	void Animate()
	{
		animatorComponent.SetTrigger("add");
	}

	void PlaySound()
	{
		AudioController.instance.Play("CollectingItem", 1);
	}
}

}
