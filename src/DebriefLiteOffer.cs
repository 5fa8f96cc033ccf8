/*
 * Lays out up to two offer panels on the debrief, one for gambling and one for video. Awake
 * registers the first instance and hides both panels. ShowOffers activates the requested panels: a
 * lone panel goes on the middle line, and when both are requested gambling goes on top and video
 * at the bottom. Removing the video offer pulls a shown gambling offer back to the middle. Button
 * handlers latch a pressed flag so each offer reacts once, and both refuse while a NavigationPopup
 * exists.
 */
using UnityEngine;

public class DebriefLiteOffer : MonoBehaviour
{
	public static DebriefLiteOffer instance;
	public GameObject gamblingOfferObject;
	public GameObject videoOfferObject;
	public Vector3 lineTopPosition;
	public Vector3 lineMiddlePosition;
	public Vector3 lineBottomPosition;
	private bool isGambleShown;
	private bool isVideoShown;
	private bool isGamblingButtonPressed;
	private bool isVideoButtonPressed;

	private void Awake()
	{
		Singleton();
		Hide();
	}
	// -----------------------------------------------------------------------
	private void Singleton()
	{
		// Later instances are not destroyed; they simply leave instance pointing at the first.
		if(instance == null)
		{
			instance = this;
		}
	}
	// -----------------------------------------------------------------------
	private void Hide()
	{
		HideGamblingOffer();
		HideVideoOffer();
	}
	// -----------------------------------------------------------------------
	private void HideGamblingOffer()
	{
		gamblingOfferObject.SetActive(false);
	}
	// -----------------------------------------------------------------------
	private void HideVideoOffer()
	{
		videoOfferObject.SetActive(false);
	}
	// -----------------------------------------------------------------------
	public bool IsGambleShown()
	{
		return isGambleShown;
	}
	// -----------------------------------------------------------------------
	public void ShowOffers(bool _showGamblingOffer, bool _showVideoOffer)
	{
		// Example: ShowOffers(true, true) puts gambling at lineTopPosition and video at
		// lineBottomPosition, while ShowOffers(false, true) puts video at lineMiddlePosition.
		bool isTwoObjectsToShow = false;

		if(_showGamblingOffer && _showVideoOffer)
		{
			isTwoObjectsToShow = true;
		}

		if(_showGamblingOffer)
		{
			RectTransform rectTransform = gamblingOfferObject.GetComponent<RectTransform>();
			gamblingOfferObject.SetActive(true);
			Vector3 position = lineMiddlePosition;
			if(isTwoObjectsToShow)
			{
				position = lineTopPosition;
			}

			// The Vector3 line positions become the 2D anchoredPosition, so their z values are
			// dropped.
			rectTransform.anchoredPosition = position;
			// The shown flags are only ever set to true here; hiding a panel does not clear them.
			isGambleShown = true;
		}

		if(_showVideoOffer)
		{
			RectTransform rectTransform = videoOfferObject.GetComponent<RectTransform>();
			videoOfferObject.SetActive(true);
			Vector3 position = lineMiddlePosition;
			if(isTwoObjectsToShow)
			{
				position = lineBottomPosition;
			}

			rectTransform.anchoredPosition = position;
			isVideoShown = true;
		}
	}
	// -----------------------------------------------------------------------
	public void DestroyVideoOffer()
	{
		videoOfferObject.SetActive(false);
		RealignGamblingOffer();
	}
	// -----------------------------------------------------------------------
	private void RealignGamblingOffer()
	{
		// Only a gambling offer that ShowOffers made visible is moved; the video panel is just
		// deactivated, not destroyed.
		if(isGambleShown)
		{
			RectTransform rectTransform = gamblingOfferObject.GetComponent<RectTransform>();
			Vector3 position = lineMiddlePosition;
			rectTransform.anchoredPosition = position;
		}
	}
	// -----------------------------------------------------------------------
	public void OnVideoButton()
	{
		if(!isVideoButtonPressed && !IsNavigationPopupActive())
		{
			// The flag latches on the first accepted press, so later presses are ignored.
			isVideoButtonPressed = true;
			Debug.Log("On Video Button");
			ShowVideo();
		}
	}
	// -----------------------------------------------------------------------
	private void ShowVideo()
	{
		Debug.LogException(new System.Exception("not implemented"));
	}
	// -----------------------------------------------------------------------
	public void OnGamblingButton()
	{
		if(!isGamblingButtonPressed)
		{
			if(!IsNavigationPopupActive())
			{
				// The press is latched only when no navigation popup is open; a blocked press
				// still logs and can be tried again.
				isGamblingButtonPressed = true;
				GoToGamble();
				StopGameplayAmbient();
			}
			Debug.Log("On Gambling Button");
		}
	}

	private void GoToGamble()
	{
		TransitionController.Instance.SwitchScene(Scenes.Gamble);
	}

	private void StopGameplayAmbient()
	{
		AudioController.instance.StopGameplayAmbient();
	}
	// -----------------------------------------------------------------------
	private bool IsNavigationPopupActive()
	{
		if(NavigationPopup.instance != null)
		{
			return true;
		}
		return false;
	}
	// -----------------------------------------------------------------------
	private void Start()
	{
		
	}
}
