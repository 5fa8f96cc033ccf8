/*
 * One day slot in the reward popup. Awake hides all three status objects. Configure turns one of
 * them on, and Pending slots also switch the body to a tiled dotted sprite on white. Reward plays
 * the "reward" trigger and invokes onReward. Fadeout plays "hide".
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

namespace EverydayReward{

public class PopupItem : MonoBehaviour
{
	public Animator animatorComponent;
	public GameObject statusComplete, statusRewarding, statusPending;
	public UnityEvent onReward;
	
	//style the body of the item
	public Image baseImage;
	public Sprite solidBase;
	public Sprite dottedBase;
	public Color solidBaseColor;

	void Awake()
	{
		HideStatus();
	}

	void HideStatus()
	{
		statusComplete.SetActive(false);
		statusRewarding.SetActive(false);
		statusPending.SetActive(false);
	}

	public void Configure(Status _status)
	{
		// This method only activates objects. Nothing here turns off a status shown by an earlier
		// call.
		switch(_status){
			case Status.Complete:
				statusComplete.SetActive(true);
				break;
			case Status.Rewarding:
				statusRewarding.SetActive(true);
				break;
			case Status.Pending:
				statusPending.SetActive(true);
				//style to diferenciate pending option
				BodyStyleDotted();
				break;
		}
	}

	void BodyStyleDotted()
	{
		baseImage.sprite = dottedBase;
		baseImage.color = Color.white;
		baseImage.type = Image.Type.Tiled;
	}

	public void Reward()
	{
		AnimateReward();
		if(onReward != null) onReward.Invoke();
	}

	void AnimateReward()
	{
		animatorComponent.SetTrigger("reward");
	}

	public void Fadeout()
	{
		animatorComponent.SetTrigger("hide");
	}
}

}
