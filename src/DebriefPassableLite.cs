/*
 * Runs the debrief for passable levels, where Next may load the following level, sell it for
 * coins, or fall back to the level store. Start sets up Next: it is active when the current level
 * has stars or the next one is unlocked. Otherwise, unless a DisableSkipLevel object exists, the
 * next level is offered for its price when the player has enough coins. OnNext then either shows a
 * confirm button, whose handler spends coins, saves the level as unlocked and loads it, or loads
 * the level directly. The next level is found by locating the current LevelSummaryMessage filename
 * in the passable level sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebriefPassableLite : MonoBehaviour
{
	public static DebriefPassableLite instance;
	
	[Header("Objects")]
	public GameObject confirmButtonAnimation;
	public AlignObjectWithTextMesh priceLabelAlignment;
	public TextMesh priceLabel;
	public Animation panelAnimation;
	public List<GameObject> buttons;
	public GameObject buttonsManagerObject;
	public GameObject optionsPrefab;

	[Header("Time intervals")]
	public float intervalAfterPanel;
	public float intervalBetweenButtons;
	
	[Header("Next button")]
	public SpriteRenderer nextBtnSpriteRenderer;
	public Button3DSwapObject nextButtonComponent;
	public Sprite activeNextSprite;
	public Sprite inactiveNextSprite;

	private int priceForNextLevel;
	/// <summary>
	/// Set only when Start makes the paid skip offer; it decides whether OnNext asks for
	/// confirmation.
	/// </summary>
	private bool allowPurchaseNextLevel;
	/// <summary>
	/// Handle to the running reveal coroutine, kept so Hide can stop it.
	/// </summary>
	private System.Collections.IEnumerator show_common_coroutine;

	/// <summary>
	/// Set by OnNext and read by the confirm handler and LoadNextLevel, so
	/// OnConfirmPurchaseLevelButton relies on OnNext having run first.
	/// </summary>
	private LevelSummary _nextLevelSummary;

	private void Awake()
	{
		Singleton();
		ObjectsHideAll();
	}
	// -----------------------------------------------------------------------
	private void Singleton()
	{
		if(DebriefPassableLite.instance == null)
		{
			DebriefPassableLite.instance = this;
		} else {
			// Any later copy removes its whole GameObject at once, so instance keeps the first
			// one.
			GameObject.DestroyImmediate(this.gameObject);
		}
	}
	// -----------------------------------------------------------------------
	private void Start()
	{
		PlayDebriefPopupSound();
		ConfigureNextButton();
	}
	// -----------------------------------------------------------------------
	private void ConfigureNextButton()
	{
		// Example: a level with starsAchieved 0 whose successor is still locked gets the inactive
		// Next sprite and goes on to the price check.
		if(IsLevelFinished() || IsNextLevelUnlocked())
		{
			UnlockNextButton();
			HidePriceLabel();
		} else {
			LockNextButton();
			//here we decide is it necessary to show skip level option:
			if(IsSkipLevelEnabled())
			{
				TryAssignPriceForNextLevel();
			} else {
				HidePriceLabel();
			}
		}
	}
	// -----------------------------------------------------------------------
	// this is just a helpful thing for me when I'm recording gameplay videos -
	// it's just much easier to fast forward the level if it's allowed
	private bool IsSkipLevelEnabled()
	{
		if(DisableSkipLevel.instance != null)
		{
			Debug.Log("skipping level disabled");
			return false;
		}
		return true;
	}
	// -----------------------------------------------------------------------
	private void TryAssignPriceForNextLevel()
	{
		LevelSummary nextLevelSummary = GetNextLevelSummary();
		if(nextLevelSummary != null)
		{
			priceForNextLevel = nextLevelSummary.price;

			// Example: at a price of 100, 120 coins show the label and enable the button, while 80
			// coins hide the label and leave Next inactive. Only the button component is
			// activated; the sprite stays the inactive one set by LockNextButton.
			if(CoinsStorage.instance.GetCoins() >= priceForNextLevel)
			{
				ShowPriceLabel( priceForNextLevel.ToString() );
				allowPurchaseNextLevel = true;
				ActivateNextButton();
				return;
			}
		}
		// Reached both when there is no next level and when coins fall short.
		HidePriceLabel();
	}
	// -----------------------------------------------------------------------
	private void HidePriceLabel()
	{
		priceLabelAlignment.gameObject.SetActive(false);
	}
	// -----------------------------------------------------------------------
	private void ShowPriceLabel(string _price)
	{
		AssignPriceToLabel(_price);
		AlignPriceLabelWithIcon();
	}
	// -----------------------------------------------------------------------
	private void AssignPriceToLabel(string _price)
	{
		priceLabel.text = _price;
	}
	// -----------------------------------------------------------------------
	private void AlignPriceLabelWithIcon()
	{
		priceLabelAlignment.Align();
	}
	// -----------------------------------------------------------------------
	private void ActivateNextButton()
	{
		nextButtonComponent.isActive = true;
	}
	// -----------------------------------------------------------------------
	private bool IsLevelFinished()
	{
		if(LevelSummaryMessage.instance != null)
		{
			// A level counts as finished once its saved data records at least one star; no saved
			// data or no message means not finished.
			AdventureLevelSerializableData info = AdventureLevelSerializableData.Load( LevelSummaryMessage.instance.summary.filename );
			if(info != null)
			{
				if(info.starsAchieved > 0)
				{
					return true;
				}
			}
		}
		return false;
	}
	// -----------------------------------------------------------------------
	private bool IsNextLevelUnlocked()
	{
		LevelSummary nextLevelSummary = GetNextLevelSummary();
		if(nextLevelSummary != null)
		{
			// Reads the saved data of the next level, not the current one.
			AdventureLevelSerializableData info = AdventureLevelSerializableData.Load( nextLevelSummary.filename );
			if(info != null)
			{
				if(info.isUnlocked)
				{
					return true;
				}
			}
		}
		return false;
	}
	// -----------------------------------------------------------------------
	private void UnlockNextButton()
	{
		nextBtnSpriteRenderer.sprite = activeNextSprite;
		nextButtonComponent.isActive = true;
	}
	// -----------------------------------------------------------------------
	private void LockNextButton()
	{
		nextBtnSpriteRenderer.sprite = inactiveNextSprite;
		nextButtonComponent.isActive = false;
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
	private void ObjectsHideAll()
	{
		panelAnimation.gameObject.SetActive(false);

		foreach(GameObject go in buttons)
		{
			go.SetActive(false);
		}
	}
	// -----------------------------------------------------------------------
	public void Show()
	{
		// The handle is stored so Hide can stop this particular reveal before hiding everything.
		show_common_coroutine = Showing_Coroutine();
		StartCoroutine( show_common_coroutine );
	}
	// -----------------------------------------------------------------------
	private IEnumerator Showing_Coroutine()
	{
		// The panel appears at once; the buttons follow after intervalAfterPanel, each one then
		// followed by intervalBetweenButtons.
		panelAnimation.gameObject.SetActive(true);
		yield return new WaitForSeconds(intervalAfterPanel);

		foreach(GameObject go in buttons)
		{
			go.SetActive(true);
			yield return new WaitForSeconds(intervalBetweenButtons);
		}

		yield return null;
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
	public void Hide()
	{
		// Stopping first keeps a reveal still in progress from switching buttons back on after
		// they are hidden.
		if(show_common_coroutine != null)
		{
			StopCoroutine(show_common_coroutine);
		}
		panelAnimation.gameObject.SetActive(false);

		foreach(GameObject go in buttons)
		{
			go.SetActive(false);
		}
	}
	// -----------------------------------------------------------------------
	public void OnNext()
	{
		PlayButtonSound();
		_nextLevelSummary = GetNextLevelSummary();

		// When there is a next level, a skip offer made in Start asks for confirmation first;
		// otherwise the level loads directly. When there is none, the player goes back to the
		// level store.
		if(_nextLevelSummary != null)
		{
			if(allowPurchaseNextLevel)
			{
				ShowConfirmButton();
			} else {
				LoadNextLevel();
			}
		} else {
			Debug.Log("This level is the last");
			GoToPassableLevelsStore();
		}
	}
	// -----------------------------------------------------------------------
	private void ShowConfirmButton()
	{
		confirmButtonAnimation.SetActive(true);
	}
	// -----------------------------------------------------------------------
	public void OnConfirmPurchaseLevelButton()
	{
		// Uses the summary cached by OnNext; the price charged is read again from it, not from
		// priceForNextLevel.
		SpendCoins(_nextLevelSummary.price);
		// Saves a new data object whose only set field is isUnlocked under the next level's
		// filename.
		UnlockNextLevel(_nextLevelSummary);
		PlayPurchasingSound();
		LoadNextLevel();
		DisableControl();
	}
	// -----------------------------------------------------------------------
	private void LoadNextLevel()
	{
		// The old message is destroyed before a new one is generated for the next level; then the
		// scene switch is requested and the bookmark is advanced.
		DeleteExistingSummaryMessage();
		LevelSummaryMessage.GenerateLevelSummaryMessage(_nextLevelSummary);
		TransitionController.Instance.SwitchScene(Scenes.Gameplay);
		MoveBookmarkToNextItem();
	}
	// -----------------------------------------------------------------------
	private void SpendCoins(int _coinsToSpend)
	{
		CoinsStorage.instance.SpendCoins(_coinsToSpend);
		UpdateUiCoins();
	}
	// -----------------------------------------------------------------------
	private void UpdateUiCoins()
	{
		if(CoinsUIGameplay.instance != null)
		{
			CoinsUIGameplay.instance.UpdateUI(true);
		}
	}
	// -----------------------------------------------------------------------
	private void UnlockNextLevel(LevelSummary _level)
	{
		AdventureLevelSerializableData unlockedLevel = new AdventureLevelSerializableData();
		unlockedLevel.isUnlocked = true;
		AdventureLevelSerializableData.Save(unlockedLevel, _level.filename);
	}
	// -----------------------------------------------------------------------
	private void PlayPurchasingSound()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.PlayCashPurchasingSuccess();
		}
	}
	// -----------------------------------------------------------------------
	private LevelSummary GetNextLevelSummary()
	{
		// No next level is looked up unless a PassableStoreBookmark exists.
		if(PassableStoreBookmark.instance != null)
		{
			LevelSummary[] sequnce = GetCorrectLevelSequence();
			// Assumes a LevelSummaryMessage exists whenever the bookmark does.
			string currentLevelFilename = LevelSummaryMessage.instance.summary.filename;

			int indexCounter = 0;
			int nextIndex = 0;
			// Example: in a sequence of 5 with the current file at index 2, nextIndex becomes 3
			// and that entry is returned. At index 4, nextIndex is 5, past the end, so null marks
			// the last level. If the file is not found, nextIndex stays 0 and the first level is
			// returned.
			foreach(LevelSummary ls in sequnce)
			{
				if(ls.filename == currentLevelFilename)
				{
					Debug.Log("this level index is: "+indexCounter);
					Debug.Log("name is: "+sequnce[indexCounter].debriefName);
					nextIndex = indexCounter+1;
					break;
				}
				indexCounter++;
			}

			if(sequnce.Length > nextIndex)
			{
				return sequnce[nextIndex];
			}
		}

		return null;
	}
	// -----------------------------------------------------------------------
	private LevelSummary[] GetCorrectLevelSequence()
	{
		return CylaLin.LevelsSequence.GetPassableLevelsSequence();
	}
	// -----------------------------------------------------------------------
	private void DeleteExistingSummaryMessage()
	{
		if(LevelSummaryMessage.instance != null)
		{
			DestroyImmediate(LevelSummaryMessage.instance.gameObject);
		}
	}
	// -----------------------------------------------------------------------
	private void MoveBookmarkToNextItem()
	{
		if(PassableStoreBookmark.instance != null)
		{
			PassableStoreBookmark.instance.GoNextItem();
		}
	}
	// -----------------------------------------------------------------------
	public void OnReplay()
	{
		AudioController.instance.PlayUIButtonClick();
		RestartSceneUsingLevelSummaryMessage();
		DisableControl();
	}
	// -----------------------------------------------------------------------
	private void RestartSceneUsingLevelSummaryMessage()
	{
		// With a LevelSummaryMessage present, the gameplay scene is entered through
		// TransitionController; without one, the loaded scene is reloaded directly.
		if(LevelSummaryMessage.instance != null)
		{
			TransitionController.Instance.SwitchScene(Scenes.Gameplay);
		} else {
			Application.LoadLevel( Application.loadedLevel ); // Restart current level
		}
	}
	// -----------------------------------------------------------------------
	public void OnHeroes()
	{
		AudioController.instance.PlayUIButtonClick();
		GoToCharactersStore();
		DisableControl();
	}
	// -----------------------------------------------------------------------
	private void GoToCharactersStore()
	{
		if(TransitionController.Instance != null)
		{
			TransitionController.Instance.SwitchScene(Scenes.CharactersStore);
		}
	}
	// -----------------------------------------------------------------------
	public void OnLevels()
	{
		AudioController.instance.PlayUIButtonClick();
		GoToPassableLevelsStore();
		DisableControl();
	}
	// -----------------------------------------------------------------------
	private void GoToPassableLevelsStore()
	{
		if(TransitionController.Instance != null)
		{
			// The bookmark's isHardMode picks the hardcore or the easy store; with no bookmark or
			// no TransitionController nothing happens.
			if(PassableStoreBookmark.instance != null)
			{
				if(PassableStoreBookmark.instance.isHardMode)
				{
					TransitionController.Instance.SwitchScene(Scenes.HardcoreLevelsStore);
				} else {
					TransitionController.Instance.SwitchScene(Scenes.EasyLevelsStore);
				}
			}
		}
	}
	// -----------------------------------------------------------------------
	public void OnOptions()
	{
		PlayTransitionSound();
		PlayButtonSound();
		ShowSettingsRibbon();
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
		// As in the endless debrief, control stays off until the options popup's onDestroy calls
		// EnableControl.
		DisableControl();
		GameObject newPopup =  Instantiate(optionsPrefab, Vector3.zero, Quaternion.identity);
		IDestroyingDelegate destr = newPopup.GetComponent<IDestroyingDelegate>();
		if(destr != null)
		{
			destr.onDestroy = EnableControl;
		}
	}
	// -----------------------------------------------------------------------
	public void OnAchievements()
	{
		AudioController.instance.PlayUIButtonClick();
		ServicesManager.instance.ShowAchievements();
	}
}
