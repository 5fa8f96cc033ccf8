/*
 * Runs the end-of-level screen for a passable level, from the reward animation to the choice of
 * what to do next. Start runs a fixed sequence. It reads the result from the
 * PassableDebriefingMessage and the level from the LevelSummaryMessage, and saves the level's
 * stars and the player statistics. It then starts a coroutine that reveals the stars one by one
 * and sends coins flying for any star not earned on an earlier run. After the stars, the screen
 * shows a rate-us popup, an interstitial ad or the buttons directly, and both detours can lead
 * back to the buttons. The button handlers share the isControlEnabled flag, so one tap starts at
 * most one scene change or menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using CylaLin;

public class DebriefPassableFullscreen : MonoBehaviour 
{      

    /// <summary>
    /// Spawns the flying coin icons; Start points its onFinished callback at OnCanvasCoinFinished.
    /// </summary>
    public CanvasTravelingObjectSpawner canvasCoinsSpawner;
    
    [Header("Stars objects")]   
    public GameObject starOne;
    public GameObject starTwo;
    public GameObject starThree;
             
    [Header("Buttons")]
    public GameObject buttons;
    public GameObject backButton;   
    public GameObject rewardedVideoButton;

    [Header("Achievements")]
    public bool isFinishReached;          
    public bool isCoinsCollected;

    [Header("Particles")]
    public ParticleSystem starParticles;          
    
    [Header("Info Adverts")]  
    public GameObject prefabOfRateUsPopup;
            
    [Header("Labels")]              
    public Text labelOflevelNumber;

    [Header("Events")]
    public CylaLin.GameEvents.GameEvent onPassableDebriefShown;

    [Header("Globals")]
    public BoolParameter isArcadeEnabled;
                                
    /// <summary>
    /// Set by RewardStars and read by the reveal coroutine; star one has no flag because the
    /// coroutine always shows it.
    /// </summary>
    private bool isStarTwoAchieved;
    private bool isStarThreeAchieved;

    private bool notifyAboutArcadeMode;
    /// <summary>
    /// Set during Start by ProcessRateAppConditions; in ProcessAfterRewardingAction it makes the
    /// rate-us popup take the place of the interstitial and the direct buttons.
    /// </summary>
    private bool askPlayerToRateApp;
    private bool isBestResultAchievedBefore;

    /// <summary>
    /// Stars stored for this level before this run, read from its save record; it stays 0 when
    /// there is no record or a linking message is absent. A star pays coins only when its position
    /// is above this count, so each star pays out once.
    /// </summary>
    private int starsAchievedBefore;

    private bool isBackButtonEnabled;
    /// <summary>
    /// Coins spawned but not yet landed. The rate-us and interstitial coroutines wait for it to
    /// reach zero before they show anything.
    /// </summary>
    private int  canvasCoins;
    /// <summary>
    /// Coin total on the debrief label: the balance read in Start plus one for each coin that has
    /// landed.
    /// </summary>
    private int playerCoinsAmount = 0;  

    /// <summary>
    /// One-based position of the level in the passable sequence, or 0 when there is no
    /// LevelSummaryMessage.
    /// </summary>
    private int levelNumber;

    /// <summary>
    /// The first handled tap clears it, so repeated taps cannot start a second transition; only
    /// OnLevelsClosed sets it back.
    /// </summary>
    private bool isControlEnabled = true;

    public void OnBackButton() 
    {
        if (isControlEnabled == true)
        {
            PlayButtonClickSound();
            isControlEnabled = false;

            Modules.instance.InstantiateTransitionBackToAdventure();
        }
    }
    
    public void OnReplay() 
    {  
        if (isControlEnabled == true)
        {
            StopMusic();
            PlayButtonClickSound();

            ReplayUsingLevelSummaryMessage();
            isControlEnabled = false;
        }
    }
    
    public void OnHeroes()
    {      
        if (isControlEnabled == true)
        {
            PlayButtonClickSound();

            Debug.Log("OnHeroes");
            TransitionController.Instance.SwitchScene(Scenes.CharactersStore);
            isControlEnabled = false;
        }
	}
	     
    
    public void OnLevels()
    {   
        if (isControlEnabled == true)
        {
            StopMusic();
            PlayButtonClickSound();
            CreateLevelsSelectingMenu();
        }
	}

    /// <summary>
    /// When a next passable level exists, the current summary message is destroyed before the one
    /// for the next level is generated, so only one exists when Gameplay loads. With no message or
    /// no next level, the level menu opens instead.
    /// </summary>
    public void OnNext() 
    {   
        if (isControlEnabled == true)
        {
            isControlEnabled = false;
            PlayButtonClickSound();
            StopMusic();
           
            if (LevelSummaryMessage.instance != null)
            {
                LevelSummary passableSummary = LevelsSequence.GetNextPassableSummary(LevelSummaryMessage.instance.summary);
                if (passableSummary != null)
                {
                    DeleteExistingSummaryMessage();
                    LevelSummaryMessage.GenerateLevelSummaryMessage(passableSummary);
                    TransitionController.Instance.SwitchScene(Scenes.Gameplay);
                    return;    
                }
            }

            CreateLevelsSelectingMenu();                
        }
    }

    private void StopMusic()
    {
    }

    private LevelSummary[] GetCorrectLevelSequence() 
    {
        return LevelsSequence.GetPassableLevelsSequence(); 
    }

    /// <summary>
    /// DestroyImmediate removes the object at once rather than at the end of the frame, so it is
    /// gone before a new message is generated in the same call.
    /// </summary>
    private void DeleteExistingSummaryMessage() 
    {
        if (LevelSummaryMessage.instance != null)
	    DestroyImmediate(LevelSummaryMessage.instance.gameObject); 
    }
    
    /// <summary>
    /// The menu opens, and the other buttons lock, only when Modules exists. The close callback
    /// that unlocks them is attached only when MonoInitializator.instance is null; otherwise the
    /// buttons stay locked after the menu closes.
    /// </summary>
    private void CreateLevelsSelectingMenu()
    {
        if (Modules.instance != null)
        {
            var menu = Modules.instance.InstantiateLevelsSelectingMenu();
            if (MonoInitializator.instance == null) 
            {

                menu.OnCloseDelegate = OnLevelsClosed;
            }
            isControlEnabled = false;
        }
    }

    private void OnLevelsClosed()
    {
        isControlEnabled = true;
    }
    
    /// <summary>
    /// Unlike the other handlers, this one neither checks nor clears isControlEnabled.
    /// </summary>
    public void OnHome()
    {
        PlayButtonClickSound();

        if (TransitionController.Instance != null) 
            TransitionController.Instance.SwitchScene(Scenes.GameMode);
        
    }

    private void PlayTransitionSound() 
    {
        if (AudioController.instance != null)
            AudioController.instance.PlayUITransitionWhoosh();
    }

    private void PlayButtonClickSound() 
    {
        AudioController.instance.PlayUIButtonClick();
    }

    /// <summary>
    /// While a summary message is alive, the Gameplay scene is reloaded with it kept; otherwise the
    /// scene named by GameplayData is loaded directly.
    /// </summary>
    private void ReplayUsingLevelSummaryMessage() 
    {
	if (LevelSummaryMessage.instance != null)  
            TransitionController.Instance.SwitchScene(Scenes.Gameplay);
	else
	    Application.LoadLevel(GameplayData.instance.GetSceneName());
    }

    /// <summary>
    /// The order matters. RewardStars and ProcessLabelOfLevelNumber must run before
    /// ProcessRateAppConditions, which reads the third-star flag and levelNumber. ProcessPlayerData
    /// fills starsAchievedBefore for the coroutine and reads the debriefing message before
    /// DestroyMessageObject removes it. The coin callback is attached after the coroutine starts,
    /// which is still in time because the coroutine waits a second before spawning coins.
    /// </summary>
    void Start() 
    {
        HideButtons();        
        GetCoinsAmount();
        PlayMusic();
        PlayPopupSound();    
        RewardStars();
        ProcessPlayerData();
        ProcessLabelOfLevelNumber();        
        ProcessRateAppConditions();
        DestroyMessageObject();
        ShowDebriefing();
        HandleCanvasCoinsCallback();
        SendAnalytics();
        CallEvents();
    }   

    private void CallEvents()
    {
        onPassableDebriefShown.OnEvent();
    }

    private void HideButtons()
    {
        buttons.SetActive(false);
    
        backButton.SetActive(false);
    
        rewardedVideoButton.SetActive(false);
    }

    /// <summary>
    /// A snapshot of the balance before this screen adds coins. RewardCoinsFromObject adds to
    /// storage at once, so the label catches up coin by coin. With no CoinsStorage, the label
    /// starts from 99.
    /// </summary>
    private void GetCoinsAmount()
    {
        if(CoinsStorage.instance != null)
        {
            playerCoinsAmount = CoinsStorage.instance.GetCoins();
        }
        else
        {
            playerCoinsAmount = 99;        
        }
    }

    private void HandleCanvasCoinsCallback()
    {
        canvasCoinsSpawner.onFinished = OnCanvasCoinFinished;
    }

    /// <summary>
    /// Each callback counts one landed coin: the pending count drops, never below zero, and the
    /// label rises by one. Example: with a balance of 100 at Start and 25 coins awarded, storage
    /// holds 125 as soon as the coins spawn, while the label climbs from 101 to 125 as they land.
    /// </summary>
    private void OnCanvasCoinFinished()
    {
        canvasCoins--;
        playerCoinsAmount++;
        if (canvasCoins < 0)
        {
            canvasCoins = 0;
        }

        if (AudioController.instance != null)
        {
            AudioController.instance.PlayCoinCollecting();
        }       

        DebriefingCoinsLabel.instance.coinsLabel.text = playerCoinsAmount.ToString();
    }
   
    private void PlayMusic()
    {
        if (!Music.Instance) return;

        Music.Instance.PlayDynamicMusic();
    }
        
    private void PlayPopupSound()
    {
        if (AudioController.instance != null) 
        {
            AudioController.instance.PlayDebriefPassableFullPopup();        
        }
    }
    
    private void RewardStars()
    {
        if (PassableDebriefingMessage.instance != null)
        {
            RewardStarsUsingMessageObject();     
        }
        else
        {   
            RewardDefaultStars();
        }
    }

    // Reward using statistics message
    private void RewardStarsUsingMessageObject()
    {
            // Maps the coin result to star flags: Bad shows only star one, Regular adds star two,
            // and Best adds star three. Any result outside these cases leaves both flags false.
            switch (PassableDebriefingMessage.instance.coinsResult) 
            {
                case PassableLevelResult.Bad :      
                    isStarTwoAchieved = false;                                    
                    isStarThreeAchieved = false;
                break;
            
                case PassableLevelResult.Regular:   
                    isStarTwoAchieved = true;                                        
                    isStarThreeAchieved = false;
                break;
            
                case PassableLevelResult.Best:
                    isStarTwoAchieved = true;                                        
                    isStarThreeAchieved = true;
                break;                    
            }
    }

    private void RewardDefaultStars()
    {
        isStarTwoAchieved = true;                            
        isStarThreeAchieved = true;
    }
    
    /// <summary>
    /// Runs only when both messages exist. With an existing record, the first-completion check runs
    /// before UpdateSerializableData, because afterwards starsAchieved is at least 1 and the check
    /// could never pass. Without a record, the check runs on a fresh object and then a new record
    /// is built. Either way the record is saved under the level's filename.
    /// </summary>
    private void ProcessPlayerData()
    {
        if (IsLinkingMessagesExist() == true)
        {
            string filename = LevelSummaryMessage.instance.summary.filename;

            AdventureLevelSerializableData adventureSerializableData = AdventureLevelSerializableData.Load(filename);
            AdventureLevelSerializableData dataForUpdate = new AdventureLevelSerializableData();
            if (adventureSerializableData != null)
            {
                isBestResultAchievedBefore = IsBestResultAchievedBefore(adventureSerializableData);
                starsAchievedBefore = adventureSerializableData.starsAchieved;
                AddFinishedLevelToPlayerStatistics(adventureSerializableData);        
                dataForUpdate = UpdateSerializableData(adventureSerializableData);
            }
            else 
            {
                AddFinishedLevelToPlayerStatistics(dataForUpdate);
                dataForUpdate = CreateSerializableData();
            }      
    	    AdventureLevelSerializableData.Save(dataForUpdate, filename);    	    
        }        
    }   

    private bool IsLinkingMessagesExist()
    {
        if (LevelSummaryMessage.instance != null && PassableDebriefingMessage.instance != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the stored record already has three or more stars.
    /// </summary>
    private bool IsBestResultAchievedBefore(AdventureLevelSerializableData _levelData)
    {
        if (_levelData.starsAchieved > 2)
        {
            return true;            
        }
        return false;
    }

    /// <summary>
    /// A level counts as finished only once, when its stored record has no stars yet.
    /// </summary>
    private void AddFinishedLevelToPlayerStatistics(AdventureLevelSerializableData _levelData)
    {        
        if (_levelData.starsAchieved == 0)
        {
            EditPlayerStatistics();
        }
    }   

    /// <summary>
    /// Increments the finished-level count and lets ProcessAdvertsConditions change the same
    /// object, then saves once so both changes persist together.
    /// </summary>
    private void EditPlayerStatistics()
    {
        StatisticsSerializableData playerStatistics = PlayerStatistics.GetData();

        if (playerStatistics != null)
        {
            playerStatistics.SetLevelsFinishedCount(playerStatistics.GetLevelsFinishedCount() + 1);
            ProcessAdvertsConditions(playerStatistics);    
            PlayerStatistics.Save(playerStatistics);
        }
        else
        {
            Debug.Log("Player Statistics Data not found");
        }
    }   

    /// <summary>
    /// Fires once per player: the notified flag is written into the statistics object here and
    /// saved by the caller, so later completions skip this step.
    /// </summary>
    private void ProcessAdvertsConditions(StatisticsSerializableData _statisticsData)
    {                
        if
        (
            _statisticsData.IsArcadeModeUnlocked() == false 
            && _statisticsData.IsFinishedLevelsEnoughtForArcadeMode() == true
            && _statisticsData.IsPlayerNotifiedAboutArcadeMode() == false
        )
        {            
            notifyAboutArcadeMode = true;    
            _statisticsData.IsPlayerNotifiedAboutArcadeMode(true);
        }
    }

    /// <summary>
    /// Stars only go up. Example: with 2 stored, a Regular run (2) or a Bad run (1) leaves 2, and a
    /// Best run raises it to 3. The level is also marked unlocked.
    /// </summary>
    private AdventureLevelSerializableData UpdateSerializableData(AdventureLevelSerializableData _dataForUpdate)
    {
        int levelStarsAchieved = GetRoundResultStarsCount();  
        _dataForUpdate.isUnlocked = true;                  

        if (levelStarsAchieved > _dataForUpdate.starsAchieved) 
        {
            _dataForUpdate.starsAchieved = levelStarsAchieved;
        }    
        
        return _dataForUpdate;
    }   

    private AdventureLevelSerializableData CreateSerializableData()
    {
        AdventureLevelSerializableData newData = new AdventureLevelSerializableData();
        newData.isUnlocked = true;
        newData.starsAchieved = GetRoundResultStarsCount();
        return newData;
    }

    /// <summary>
    /// Bad, Regular and Best give 1, 2 and 3 stars; any other value gives 1, which matches star one
    /// always being shown.
    /// </summary>
    private int GetRoundResultStarsCount()
    {
        switch (PassableDebriefingMessage.instance.coinsResult) 
        {
            case PassableLevelResult.Bad :     
                return 1;
           
            case PassableLevelResult.Regular:   
                return 2;
            
            case PassableLevelResult.Best:
                return 3;            
        }
        return 1;
    }   

    /// <summary>
    /// The popup is considered only on a three-star run, when statistics exist, the app is not
    /// marked rated and the launch count has reached RateAppShownAt.
    /// </summary>
    private void ProcessRateAppConditions()
    {
        if(IsPlayerGotBestResult() == true)
        {
            var playerStatistics = PlayerStatistics.GetData();
            if (playerStatistics != null && !playerStatistics.IsAppRated)
            {      
                Debug.Log("LEVEL NUMBER: " + levelNumber);          
                // levelNumber is one-based, so this means the fifth or later level in the
                // sequence; it is 0 and never passes when there is no summary.
                if (levelNumber > 4 && playerStatistics.GetAmountOfLaunches() >= playerStatistics.RateAppShownAt)
                {                    
                    askPlayerToRateApp = true;    
                }
            }
        }        
    }

    private bool IsPlayerGotBestResult()
    {
        if (isStarThreeAchieved == true)
        {
            return true;
        }            
        return false;
    }

    /// <summary>
    /// Runs after every step in Start that reads the debriefing message.
    /// </summary>
    private void DestroyMessageObject()
    {
        if (PassableDebriefingMessage.instance != null)
        {
            Destroy(PassableDebriefingMessage.instance.gameObject);
        }
    }

    private void ShowDebriefing()
    {
        StartCoroutine(Coroutine_RewardStars());
    }   

    private void SendAnalytics()
    {

    }

    /// <summary>
    /// The sequence index is zero-based, while the label and levelNumber are one-based, so index 4
    /// shows "5".
    /// </summary>
    private void ProcessLabelOfLevelNumber()
    {  
        if (LevelSummaryMessage.instance != null)      
        {
            var levelIndex = LevelsSequence.GetPassableLevelIndex(LevelSummaryMessage.instance.summary);            
            labelOflevelNumber.text = (levelIndex + 1).ToString();        
            levelNumber = (levelIndex + 1);            
        }
    }    

    /// <summary>
    /// The reveal waits 1 s and shows star one, then waits 0.3 s before each further earned star
    /// and 0.1 s before each coin burst. Stars pay 3, 7 and 15 coins, each only if
    /// starsAchievedBefore is below its position. Example: after 1 star before and Best now, star
    /// one pays nothing, star two pays 7 and star three pays 15, so 22 coins; a first clear with
    /// Best pays 25.
    /// </summary>
    private IEnumerator Coroutine_RewardStars()
    {
        yield return new WaitForSeconds(1.0f);    
        
        starOne.SetActive(true);
        BurstParticles(starOne.transform.position);
        PlayStarRewardSound();          
        if (starsAchievedBefore < 1)        
        {      
            if (AudioController.instance != null) 
            {
                AudioController.instance.PlayTravelingCoinsSpawn();
            }
           
            yield return new WaitForSeconds(0.1f);          
            RewardCoinsFromObject(starOne.transform, 3);
        }

        float interval = 0.3f;
        
        if (isStarTwoAchieved == true)
        {
            yield return new WaitForSeconds(interval);
            starTwo.SetActive(true);
            BurstParticles(starTwo.transform.position);
            PlayStarRewardSound();            
            if (starsAchievedBefore < 2)                    
            {     
                if (AudioController.instance != null) 
                {                    
                    AudioController.instance.PlayTravelingCoinsSpawn();
                }
               
                yield return new WaitForSeconds(0.1f);                
                RewardCoinsFromObject(starTwo.transform, 7);
            }          
        }
        
        if (isStarThreeAchieved == true)
        {
            yield return new WaitForSeconds(interval);
            starThree.SetActive(true);
            BurstParticles(starThree.transform.position);
            PlayStarRewardSound();            
            if (starsAchievedBefore < 3) 
            {
                if (AudioController.instance != null) 
                {                    
                    AudioController.instance.PlayTravelingCoinsSpawn();
                }                               
                
                yield return new WaitForSeconds(0.1f);           
                RewardCoinsFromObject(starThree.transform, 15);
            }
        }  
        
        // Runs only after every star has been shown and every coin burst has been started.
        ProcessAfterRewardingAction();
        yield return null;      
    }

    /// <summary>
    /// The pending count grows before spawning, so the waiting coroutines see these coins. The
    /// spawner starts from the star, and the coins are credited to storage and saved immediately,
    /// whatever the animation does.
    /// </summary>
    private void RewardCoinsFromObject(Transform _transform, int _count)
    {        
        canvasCoins += _count;

        canvasCoinsSpawner.startPoint = _transform;
        canvasCoinsSpawner.SpawnObjectsCircular(_count, 150.0f);
        
        if (CoinsStorage.instance != null)
        {
            CoinsStorage.instance.AddCoins(_count);            
            CoinsStorage.instance.Save(); 
        }
    }

    private void PlayStarRewardSound()
    {
        if (AudioController.instance != null)
        {
            AudioController.instance.PlayDebriefPassableFullStarReward();
        }
    }

    /// <summary>
    /// One shared particle system is moved to each star before it emits, so every star's burst
    /// reuses it.
    /// </summary>
    private void BurstParticles(Vector3 position)
    {
        starParticles.transform.position = position;
        starParticles.Emit(15);
    }
     
    /// <summary>
    /// The rate-us popup has priority. An interstitial needs an ads manager, no no-ads purchase,
    /// the interval reached and an ad loaded. Otherwise the buttons appear directly.
    /// </summary>
    private void ProcessAfterRewardingAction()
    {       
            if (askPlayerToRateApp == true)
            {
                ShowRateUsPopup();                
            }
            else if (AdsManager.instance != null && AdsManager.instance.IsNoAdsPurchased() == false && MonetizationMetrics.instance.IsInterstitialIntervalReached() == true && AdsManager.instance.IsInterstitialLoaded() == true)
            {
                StartCoroutine(CoroutineDelayedInterstitial());
            }
            else 
            {
        	    ShowDefaultButtons();
            }       
    }

    private void ShowRateUsPopup()
    {
        StartCoroutine(Coroutine_RateUsPopup());
    }

    /// <summary>
    /// Waits for every flying coin to land and then half a second before spawning the popup. The
    /// buttons return when the popup is destroyed, but only if its object has an
    /// IDestroyingDelegate.
    /// </summary>
    private IEnumerator Coroutine_RateUsPopup() 
    {
        while (canvasCoins > 0) 
        { 
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);
        var obj = Instantiate(prefabOfRateUsPopup, Vector3.zero, Quaternion.identity);
        var _delegate = obj.GetComponent<IDestroyingDelegate>();
        if (_delegate != null) {
            _delegate.onDestroy = ShowDefaultButtons;
        }
        yield return null;     
    }

    /// <summary>
    /// Uses the same wait for landed coins, then adds 0.3 s before the ad.
    /// </summary>
    private IEnumerator CoroutineDelayedInterstitial() 
    {
        while (canvasCoins > 0) 
        { 
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.3f);        
        // The buttons come back through OnInterstitialClosed, handed to the ads manager as the
        // interstitial's close callback.
        AdsManager.instance.onInterstitialClosed = OnInterstitialClosed;
        AdsManager.instance.ShowInterstitial();    
        yield return null;     
    }

    public void OnInterstitialClosed()
    {
        ShowDefaultButtons();
    }

    private void ShowDefaultButtons() 
    {
        StartCoroutine(Coroutine_ShowButtons());    
    }

    /// <summary>
    /// The buttons appear after 0.5 s. The back button shows only outside arcade mode, and the
    /// rewarded-video button only when an ad is loaded.
    /// </summary>
    private IEnumerator Coroutine_ShowButtons() 
    {
        yield return new WaitForSeconds(0.5f);                
        
        PlayButtonsPopupSound();
        buttons.SetActive(true);
        ShowBackButton(); 
        ProcessRewardedVideoButton();       
        yield return null;         
    }    

    private void ProcessRewardedVideoButton()
    {
        if (AdsManager.instance != null && AdsManager.instance.IsRewardedVideoLoaded() == true)
        {
            rewardedVideoButton.SetActive(true);
        }
    }
    
    private void ShowBackButton()
    {        
        if (isArcadeEnabled.value == false)
        {
            backButton.SetActive(true);        
        }        
    }

    private void PlayButtonsPopupSound()
    {
        if (AudioController.instance != null) 
        {
            AudioController.instance.PlayDebriefPassableButtonsPopup();        
        }
    }
    
    private void Update()
    {
        ExitByEscape();
    }
    
    private void ExitByEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
        }
    }
}
