/*
 * Drives the gamble screen. Pressing play with at least 100 coins asks GamblingModule for a
 * result, which comes back through DelegateGamblingResult, hooked in Start. That callback charges
 * 100 coins, enters Playing, spawns a GamblePresent on the machine and starts the machine action.
 * Later callbacks (OnPresentDroped, OnPresentReachedCamera, OnGiftShowed) fly the present to the
 * camera, open it and enter Present. The back button leaves the scene from Idle or resets to Idle
 * from Present. Punches in Idle pay out refund coins owed from a duplicate result.
 */
using System.Collections;
using System.Collections.Generic;
using Gambling;
using Characters;
using UnityEngine;
using UnityEngine.UI;

public class GambleMaster : MonoBehaviour
{
    public static GambleMaster instance;

    public Text labelOfCoins;

    public GameObject prefabOfPresent;

    public AlignWithTextCanvasTwoPoint eggsAlignment;

    GamblePresent presentComponent;
    /// <summary>
    /// Idle accepts play and punches, Playing blocks punches and the back button, and Present lets
    /// the back button restart.
    /// </summary>
    enum Statement
    {
        Idle,
        Playing,
        Present
    }
    Statement state;

    /// <summary>
    /// Coins still to be paid out by punches. It is set to 15 on a Duplicate result and to 0
    /// otherwise.
    /// </summary>
    public int coinsToRefund;
    /// <summary>
    /// Punches to skip before the next refund coin. After each coin it is reset to 1, 2 or 3, since
    /// Random.Range's integer upper bound is exclusive.
    /// </summary>
    public int punchesBeforeCoin;

    /// <summary>
    /// Value shown on the coin label. It can lag the stored total while Coroutine_GainUiCoins
    /// counts up.
    /// </summary>
    public int coinsOnUi;
    int eggsOnUi;

    /// <summary>
    /// Handle to the running count-up, kept so StopIncreasingCoins can halt it.
    /// </summary>
    IEnumerator coroutine_gainCoins;

    public CanvasTravelingObjectSpawner eggsSpawner;

    void Awake()
    {
        Singleton();
    }

    void Singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The result callback and egg callback are hooked before any play or egg flight can happen,
    /// then both labels are filled from storage.
    /// </summary>
    private void Start()
    {
        HandleGamblingModuleResult();
        HandleTravelingEggsCallbacks();
        UpdateCoinsLabel();
        UpdateEggsLabel();
        PlayTransitionSound();
        SendAnalytics();
        EveryplayStopRecording();
    }

    void HandleTravelingEggsCallbacks()
    {
        eggsSpawner.onFinished = OnTravelingEggFinished;
    }

    /// <summary>
    /// Each egg that lands raises the shown count by one. The label climbs toward the stored total,
    /// which SpawnEggsForDuplicate has already raised by the full amount.
    /// </summary>
    void OnTravelingEggFinished()
    {
        eggsOnUi++;
        EggsUILabel.instance.label.text = eggsOnUi.ToString();
        
        AudioController.instance.PlayTravelingEggImpact();
    }

    void EveryplayStopRecording()
    {
    }

    void PlayTransitionSound()
    {
        AudioController.instance.PlayTransitionWhoosh();
    }

    void HandleGamblingModuleResult()
    {
        GamblingModule.instance.delegateGamblingResult = DelegateGamblingResult;
    }

    /// <summary>
    /// When CoinsStorage is missing, both coinsOnUi and the label keep their previous values.
    /// </summary>
    void UpdateCoinsLabel()
    {
        if (CoinsStorage.instance != null)
        {
            coinsOnUi = CoinsStorage.instance.GetCoins();
            labelOfCoins.text = coinsOnUi.ToString();

            eggsAlignment.Align();
        }
    }

    void UpdateEggsLabel()
    {
        if (EggsStorage.instance != null)
        {
            eggsOnUi = EggsStorage.instance.GetEggs();
        }
        else
        {
            eggsOnUi = 0;
        }
        EggsUILabel.instance.label.text = eggsOnUi.ToString();
    }

    public void GainCoinsLabel(int _value, int _step)
    {
        coroutine_gainCoins = Coroutine_GainUiCoins(_value, _step);
        StartCoroutine(coroutine_gainCoins);
    }

    /// <summary>
    /// Adds _step every 0.1 s and clamps the last step. For example, from 40 with _value 25 and
    /// _step 10 it shows 50, 60, then 65 instead of 70. A _value of zero or below ends at once. A
    /// positive _value needs a positive _step for the loop to end.
    /// </summary>
    IEnumerator Coroutine_GainUiCoins(int _value, int _step)
    {
        int finalValue = coinsOnUi + _value;
        while (coinsOnUi < finalValue)
        {
            coinsOnUi += _step;

            AudioController.instance.PlayRewardCoinsIncrease();

            if (coinsOnUi > finalValue)
            {
                coinsOnUi = finalValue;
            }

            labelOfCoins.text = coinsOnUi.ToString();

            eggsAlignment.Align();

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }

    void SendAnalytics()
    {
    }

    /// <summary>
    /// A punch always hides the advice. Only in Idle, with the machine allowing punches, does it
    /// play the punch and possibly release a refund coin.
    /// </summary>
    public void OnPunch()
    {
        HidePunchAdvice();

        if (state == Statement.Idle && GamblingMachine.instance.isPunchAllowed)
        {
            GamblingMachine.instance.PlayPunched();
            SpawnRefundedCoin();
        }
    }

    /// <summary>
    /// With punchesBeforeCoin at 0 and 15 coins owed, the first punch pays a coin and sets a wait
    /// of 1 to 3 punches. With a wait of 2, the next two punches only count it down and the third
    /// pays.
    /// </summary>
    void SpawnRefundedCoin()
    {
        if (coinsToRefund > 0)
        {
            if (punchesBeforeCoin == 0)
            {
                GamblingAnimation.instance.SpawnRefundedCoin();
                AddCoin();

                punchesBeforeCoin = UnityEngine.Random.Range(1, 4);

                coinsToRefund--;
            }
            else
            {
                punchesBeforeCoin--;
            }
        }
    }

    /// <summary>
    /// Writes one coin straight into storage and saves it, then resyncs the label from storage.
    /// </summary>
    void AddCoin()
    {
        if (CoinsStorage.instance != null)
        {
            CoinsStorage.instance.SetCoins(CoinsStorage.instance.GetCoins() + 1);
            CoinsStorage.instance.Save();
        }
        
        UpdateCoinsLabel();
    }

    public void OnPlayButton()
    {
        if (IsCounsEnought())
        {
            Play();

            AudioController.instance.PlayUIButtonClick();
        }
        else
        {
            OnNotEnoughtCoins();

            AudioController.instance.PlayUIButtonClick();
        }
    }

    /// <summary>
    /// The price is 100 coins, the same amount SpendCoins removes. Without a CoinsStorage, play is
    /// refused.
    /// </summary>
    bool IsCounsEnought()
    {
        if (CoinsStorage.instance != null)
        {
            if (CoinsStorage.instance.GetCoins() >= 100)
            {
                return true;
            }
        }

        return false;
    }

    void OnNotEnoughtCoins()
    {
        StartCoroutine(Coroutine_NotEnoughtCoins());
    }
    
    /// <summary>
    /// Toggles the label six times, 0.1 s apart, so it blinks three times and ends as visible as it
    /// began, then opens the coins store.
    /// </summary>
    IEnumerator Coroutine_NotEnoughtCoins()
    {
        int _i = 0;
        while (_i < 6)
        {
            _i++;

            labelOfCoins.gameObject.SetActive(!labelOfCoins.gameObject.activeInHierarchy);

            yield return new WaitForSeconds(0.1f);
        }

        OpenCoinsStore();
        yield return null;
    }

    void OpenCoinsStore()
    {
        GenerateCoinsStoreMessage();
        TransitionController.Instance.SwitchScene(Scenes.CoinsStore);
    }

    void GenerateCoinsStoreMessage()
    {
        CoinsStoreMessage.CreateMessage(CoinsStoreEntry.Gamble);
    }

    void Play()
    {
        HidePunchAdvice();
        ProcessPrize();
    }

    void HidePunchAdvice()
    {
        GamblingAnimation.instance.HidePunchHelper();
    }

    void ProcessPrize()
    {
        GamblingModule.instance.Process();
    }

    /// <summary>
    /// The count-up is halted first so it cannot overwrite the resync done in SpendCoins. Playing
    /// is set before the present and refund are prepared, which blocks punches and the back button
    /// for the whole round.
    /// </summary>
    void DelegateGamblingResult(CommonResultType _commonResultType, Characters.UniqueCharacter _uniqCharacter)
    {
        StopIncreasingCoins();
        SpendCoins();
        state = Statement.Playing;
        InstantiatePresentPrefab(_commonResultType, _uniqCharacter);
        ProcessRefund(_commonResultType, _uniqCharacter);
        MachineStartAction();
        HidePlayButton();
        HideBackButton();
    }

    void StopIncreasingCoins()
    {
        if (coroutine_gainCoins != null)
        {
            StopCoroutine(coroutine_gainCoins);
            coinsOnUi = CoinsStorage.instance.GetCoins();
            labelOfCoins.text = coinsOnUi.ToString();
            Debug.Log("CONFLICT!");
        }
    }

    /// <summary>
    /// Assumes at least 100 coins, as checked by IsCounsEnought before Play.
    /// </summary>
    void SpendCoins()
    {
        if (CoinsStorage.instance != null)
        {
            int _value = CoinsStorage.instance.GetCoins();
            _value -= 100;
            CoinsStorage.instance.SetCoins(_value);
            CoinsStorage.instance.Save();

            UpdateCoinsLabel();
        }
    }

    /// <summary>
    /// The present is parented to the machine's present anchor and zeroed locally, so it follows
    /// that anchor until GamblePresent.Action detaches it.
    /// </summary>
    void InstantiatePresentPrefab(CommonResultType _commonResultType, UniqueCharacter _uniqCharacter)
    {
        var present = Instantiate(prefabOfPresent, GamblingMachine.instance.GetPresentTransform());
        present.transform.localPosition = Vector3.zero;
        present.transform.localEulerAngles = Vector3.zero;
        presentComponent = present.GetComponent<GamblePresent>();
        presentComponent.Initialize(_commonResultType, _uniqCharacter);
    }

    void MachineStartAction()
    {
        GamblingMachine.instance.PlayAction();
    }

    void HidePlayButton()
    {
        GamblingAnimation.instance.ButtonPlayHide();
    }

    void HideBackButton()
    {
        GamblingAnimation.instance.ButtonBackHide();
    }

    /// <summary>
    /// Only Duplicate earns a refund, fixed at 15 coins paid by later punches. Every other result
    /// resets the count to 0, dropping leftovers from the previous round.
    /// </summary>
    void ProcessRefund(CommonResultType _commonResultType, UniqueCharacter _uniqCharacter)
    {
        coinsToRefund = 0;
        
        if (_commonResultType == CommonResultType.Duplicate)
        {
            coinsToRefund = 15;
            return;
        }
    }

    public void OnPresentDroped()
    {
        BringPresentToCamera();
    }

    void BringPresentToCamera()
    {
        StartCoroutine(Coroutine_BringPresentToCamera());
    }

    /// <summary>
    /// Waits 0.5 s after the drop before fading the machine in and starting the present's flight.
    /// </summary>
    IEnumerator Coroutine_BringPresentToCamera()
    {
        yield return new WaitForSeconds(0.5f);
        GamblingAnimation.instance.FadeMachineIn();
        GamblingMachine.instance.PlayPresentFlight();

        yield return null;
    }

    public void OnPresentReachedCamera()
    {
        OpenPresent();
        ClearAllRefundedCoins();
    }

    void ClearAllRefundedCoins()
    {
        GamblingAnimation.instance.CleanAllCoins();
    }

    void OpenPresent()
    {
        StartCoroutine(Coroutine_OpenPresent());
    }

    /// <summary>
    /// Opens 0.3 s after arrival, then Action detaches the present and reveals its contents.
    /// </summary>
    IEnumerator Coroutine_OpenPresent()
    {
        yield return new WaitForSeconds(0.3f);
        
        GamblingMachine.instance.PlayPresentOpen();
        
        ActivatePresentObject();

        yield return null;
    }

    void ActivatePresentObject()
    {
        if (presentComponent != null)
        {
            presentComponent.Action();
        }
    }

    public void OnGiftShowed()
    {
        ShowButtonBack();
    }

    /// <summary>
    /// Entering Present here is what makes OnBackButton restart instead of ignoring presses.
    /// </summary>
    void ShowButtonBack()
    {
        state = Statement.Present;
        GamblingAnimation.instance.ButtonBackShow();
    }

    /// <summary>
    /// In Playing, a press only plays the click sound.
    /// </summary>
    public void OnBackButton()
    {
        AudioController.instance.PlayUIButtonClick();
        
        switch (state)
        {
            case Statement.Idle:
                GoBack();
                break;
            case Statement.Present:
                RestartGambling();
                break;
        }
    }

    void GoBack()
    {
        TransitionController.Instance.SwitchScene(Scenes.CharactersStore);
    }

    /// <summary>
    /// coinsToRefund is left as is, so refunds still owed from a duplicate can be punched out once
    /// back in Idle.
    /// </summary>
    void RestartGambling()
    {
        state = Statement.Idle;
        GamblingMachine.instance.PlayIdle();

        if (presentComponent != null)
        {
            Destroy(presentComponent.gameObject);
        }

        GamblingAnimation.instance.FadeMachineOut();
        GamblingAnimation.instance.ButtonPlayPopup();
    }
}
