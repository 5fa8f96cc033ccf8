/*
 * Drives the endless-mode debrief. The first instance becomes the static singleton and later
 * copies destroy their own GameObject, and Awake hides every button. Show then reveals the buttons
 * one by one after a delay. Button handlers play a click, switch scene through
 * TransitionController and switch off buttonsManagerObject so no second press lands during the
 * transition. Options instantiates a popup and, when that popup offers IDestroyingDelegate, hooks
 * EnableControl to its onDestroy so input comes back when the popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebriefEndlessLite : MonoBehaviour
{
	public static DebriefEndlessLite instance;
	public List<GameObject> buttons;
	public float intervalAfterPanel;
	public float intervalBetweenButtons;
	public GameObject buttonsManagerObject;
	public GameObject optionsPrefab;

	private void Awake()
	{
		Singleton();
		Initialization();
	}
	// -----------------------------------------------------------------------
	private void Singleton()
	{
		if(DebriefEndlessLite.instance == null)
		{
			DebriefEndlessLite.instance = this;
		} else {
			// Any later copy removes its whole GameObject at once, so instance always points at
			// the first one.
			GameObject.DestroyImmediate(this.gameObject);
		}
	}
	// -----------------------------------------------------------------------
	private void Start()
	{
		PlayDebriefPopupSound();
	}
	// -----------------------------------------------------------------------
	private void PlayDebriefPopupSound()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.PlayDebriefingPassableLitePopup();
		}
	}
	// -----------------------------------------------------------------------
	private void Initialization()
	{
		foreach(GameObject go in buttons)
		{
			go.SetActive(false);
		}
	}
	// -----------------------------------------------------------------------
	public void EnableControl()
	{
		buttonsManagerObject.SetActive(true);
	}
	// -----------------------------------------------------------------------
	public void DisableControl()
	{
		buttonsManagerObject.SetActive(false);
	}
	// -----------------------------------------------------------------------
	public void Show()
	{
		// Each call starts a separate coroutine, and its handle is not kept.
		StartCoroutine( Showing_Coroutine() );
	}
	// -----------------------------------------------------------------------
	private IEnumerator Showing_Coroutine()
	{
		// The first wait is intervalAfterPanel, and each button is then followed by
		// intervalBetweenButtons. Example: with 3 buttons, 0.5 and 0.2, the buttons appear at 0.5,
		// 0.7 and 0.9 seconds.
		yield return new WaitForSeconds(intervalAfterPanel);

		foreach(GameObject go in buttons)
		{
			go.SetActive(true);
			yield return new WaitForSeconds(intervalBetweenButtons);
		}

		yield return null;
	}
	// -----------------------------------------------------------------------
	public void Hide()
	{
		foreach(GameObject go in buttons)
		{
			go.SetActive(false);
		}
	}
	// -----------------------------------------------------------------------
	private void PlayButtonSound()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.PlayUIButtonClick();
		}
	}
	// -----------------------------------------------------------------------
	private void StopGameplayAmbient()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.StopGameplayAmbient();
		}
	}
	// -----------------------------------------------------------------------
	public void OnReplay()
	{
		// Replay keeps the gameplay ambient playing; Heroes and Levels stop it before leaving.
		PlayButtonSound();
		TransitionController.Instance.SwitchScene(Scenes.Gameplay);
		// Control is switched off after the scene switch is requested, so the buttons cannot start
		// another transition.
		DisableControl();

		Debug.Log("OnReplay");
	}
	// -----------------------------------------------------------------------
	public void OnHeroes()
	{
		PlayButtonSound();
		StopGameplayAmbient();
		TransitionController.Instance.SwitchScene(Scenes.CharactersStore);
		DisableControl();
	}
	// -----------------------------------------------------------------------
	public void OnLevels()
	{
		PlayButtonSound();
		StopGameplayAmbient();
		TransitionController.Instance.SwitchScene(Scenes.ArcadeLevelsStore);
		DisableControl();
	}
	// -----------------------------------------------------------------------
	public void OnLeaders()
	{
		PlayButtonSound();
		OpenLeaderboard();
	}
	// -----------------------------------------------------------------------
	private void OpenLeaderboard()
	{
		// Leaderboards open over the debrief, and control stays enabled.
		ServicesManager.instance.ShowLeaderboards();
	}
	// -----------------------------------------------------------------------
	private bool IsNavigationActive()
	{
		// Treats the navigation popup as active whenever its static instance is set.
		if(NavigationPopup.instance != null)
		{
			return true;
		}
		return false;
	}
	// -----------------------------------------------------------------------
	public void OnOptions()
	{
		PlayTransitionSound();
		PlayButtonSound();
		ShowSettingsRibbon();
	}
	// -----------------------------------------------------------------------
	private void PlayTransitionSound()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.PlayUITransitionWhoosh();
		}
	}
	// -----------------------------------------------------------------------
	private void ShowSettingsRibbon()
	{
		// Input is switched off first and comes back only through the popup's onDestroy callback.
		// If the popup lacks IDestroyingDelegate, control stays off.
		DisableControl();
		GameObject newPopup =  Instantiate(optionsPrefab, Vector3.zero, Quaternion.identity);
		IDestroyingDelegate destr = newPopup.GetComponent<IDestroyingDelegate>();
		if(destr != null)
		{
			destr.onDestroy = EnableControl;
		}
	}
}
