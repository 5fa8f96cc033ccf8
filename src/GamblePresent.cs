/*
 * Shows the prize inside a present. Initialize, called right after instantiation, stores the
 * result type and character, hides both result banners and places the matching model under
 * pivotForPresent. Action, called when the present opens, detaches it, triggers the turning
 * animation, plays the sound and runs a timed reveal. NewChicken bursts particles and shows the
 * new-character banner. Duplicate shows the duplicate banner and punch helper, then flies eggs to
 * the UI and adds them to EggsStorage.
 */
using System.Collections;
using System.Collections.Generic;
using Gambling;
using Characters;
using UnityEngine;

public class GamblePresent : MonoBehaviour
{
    /// <summary>
    /// One prefab per UniqueCharacter, chosen in GetProperPrefab.
    /// </summary>
    [Header("Characters prefabs")]
    public GameObject characterClassic;
    public GameObject characterPale;
    public GameObject characterZelda;
    public GameObject characterHuman;
    public GameObject characterSuperman;
    public GameObject characterCop;
    public GameObject characterBlondy;
    public GameObject characterDumb;
    public GameObject characterHypno;
    public GameObject characterBatman;
    public GameObject characterDevil;
    public GameObject characterDrakula;
    public GameObject characterGreenish;
    public GameObject characterKid;
    public GameObject characterPinhead;
    public GameObject characterPinky;
    public GameObject characterPumpkin;
    public GameObject characterRambo;
    public GameObject characterRotten;
    public GameObject characterUfo;
    
    [Header("Misc")]
    public GameObject graphicsNewCharacter, graphicsDuplicate;

    public Animator animatorComponent;

    public Transform pivotForPresent;
    public Transform eggSpawningPoint;
    
    /// <summary>
    /// Set once in Initialize and read by the reveal and the sound steps after Action.
    /// </summary>
    private Gambling.CommonResultType commonResultType;
    private UniqueCharacter uniqueCharacter;

    public void Initialize(Gambling.CommonResultType _commonType, UniqueCharacter _character)
    {
        commonResultType = _commonType;
        uniqueCharacter = _character;

        HideElements();
        InstantiateModel();
    }

    void HideElements()
    {
        graphicsNewCharacter.SetActive(false);
        graphicsDuplicate.SetActive(false);
    }

    /// <summary>
    /// The model's position, rotation and scale are zeroed relative to the pivot, so it sits
    /// centred and unscaled whatever the prefab's own transform is. A null prefab makes Instantiate
    /// throw.
    /// </summary>
    void InstantiateModel()
    {
        var _model = Instantiate(GetProperPrefab(uniqueCharacter), pivotForPresent);
        _model.transform.localPosition = Vector3.zero;
        _model.transform.localEulerAngles = Vector3.zero;
        _model.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Maps each of the twenty characters to its field and returns null for any other value.
    /// </summary>
    GameObject GetProperPrefab(UniqueCharacter _uniqCharacter)
    {
        switch (uniqueCharacter)
        {
            case UniqueCharacter.ChickenClassic : return characterClassic;
            case UniqueCharacter.ChickenPale : return characterPale;
            case UniqueCharacter.ChickenZelda : return characterZelda;
            case UniqueCharacter.ChickenHuman : return characterHuman;
            case UniqueCharacter.ChickenSuperman : return characterSuperman;
            case UniqueCharacter.ChickenCop : return characterCop;
            case UniqueCharacter.ChickenBlondy : return characterBlondy;
            case UniqueCharacter.ChickenDumb : return characterDumb;
            case UniqueCharacter.ChickenHypno : return characterHypno;
            case UniqueCharacter.ChickenBatman : return characterBatman;
            case UniqueCharacter.ChickenDevil : return characterDevil;
            case UniqueCharacter.ChickenDrakula : return characterDrakula;
            case UniqueCharacter.ChickenGreenish : return characterGreenish;
            case UniqueCharacter.ChickenKid : return characterKid;
            case UniqueCharacter.ChickenPinhead : return characterPinhead;
            case UniqueCharacter.ChickenPinky : return characterPinky;
            case UniqueCharacter.ChickenPumpkin : return characterPumpkin;
            case UniqueCharacter.ChickenRambo : return characterRambo;
            case UniqueCharacter.ChickenRotten : return characterRotten;
            case UniqueCharacter.ChickenUfo : return characterUfo;
            default: return null;
        }
    }

    public void Action()
    {
        UnlinkFromParent();
        PlayTurningAnimation();
        ShowGraphics();

        PlaySoundDependOnPresent();
    }

    /// <summary>
    /// Detaching stops the present from following the machine's present anchor while it opens.
    /// </summary>
    void UnlinkFromParent()
    {
        transform.parent = null;
    }

    void PlayTurningAnimation()
    {
        animatorComponent.SetTrigger("turning");
    }

    void ShowGraphics()
    {
        StartCoroutine(Coroutine_ShowGraphics());
    }

    /// <summary>
    /// Timeline after Action: at 0.2 s particles burst for a new character only, and at 0.4 s the
    /// result banner appears. For a duplicate, the egg spawn sound then plays and the eggs launch
    /// at 0.6 s. Other result types show no banner.
    /// </summary>
    IEnumerator Coroutine_ShowGraphics()
    {
        yield return new WaitForSeconds(0.2f);
        
        if (IsPresentCool())
        {
            GamblingAnimation.instance.BurstParticles();
        }
        
        yield return new WaitForSeconds(0.2f);

        switch (commonResultType)
        {
            case CommonResultType.NewChicken:
                ShowGraphicsNewCharacter(uniqueCharacter);
                break;
            case CommonResultType.Duplicate:
                ShowGraphicsDuplacate(uniqueCharacter);

                AudioController.instance.PlayTravelingEggsSpawn();
                yield return new WaitForSeconds(0.2f);
                
                SpawnEggsForDuplicate();
                break;
        }
        

        yield return null;
    }

    bool IsPresentCool()
    {
        if (commonResultType == CommonResultType.NewChicken)
        {
            return true;
        }

        return false;
    }

    void ShowGraphicsNewCharacter(UniqueCharacter _character)
    {
        graphicsNewCharacter.SetActive(true);
    }

    void ShowGraphicsDuplacate(UniqueCharacter _character)
    {
        GamblingAnimation.instance.ShowPunchHelper();
        graphicsDuplicate.SetActive(true);
    }
    
    /// <summary>
    /// Ten eggs launch from eggSpawningPoint through GambleMaster's shared spawner. Storage gets
    /// all ten at once and is saved, while GambleMaster's label rises by one per landed egg.
    /// </summary>
    void SpawnEggsForDuplicate()
    {
        int _number = 10;
        GambleMaster.instance.eggsSpawner.startPoint = eggSpawningPoint;
        GambleMaster.instance.eggsSpawner.SpawnObjectsCircular(_number, 100);

        if (EggsStorage.instance != null)
        {
            EggsStorage.instance.AddEggs(_number);
            EggsStorage.instance.Save();
        }
    }

    /// <summary>
    /// Only NewChicken produces a sound, because the Duplicate branch calls an empty method.
    /// </summary>
    void PlaySoundDependOnPresent()
    {
        switch (commonResultType)
        {
            case CommonResultType.Duplicate:
                PlaySoundOnDuplicate();
                break;
            case CommonResultType.NewChicken:
                PlaySoundOnNewCharacter();
                break;
        }
    }

    void PlaySoundOnDuplicate()
    {
    }

    void PlaySoundOnNewCharacter()
    {
        AudioController.instance.PlayGamblingCoolPresent();
    }
}
