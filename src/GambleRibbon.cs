/*
 * Shows the button that leads to the gamble scene and handles its press. A press is ignored while
 * a NavigationPopup instance exists. Otherwise it disables the other buttons, switches to the
 * Gamble scene and stops the gameplay ambient sound. Extra ribbons destroy themselves in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GambleRibbon : MonoBehaviour
{
    public static GambleRibbon instance;

    public GameObject gambleButtonObject;
    public GameObject buttonsManagerObject;

    public void OnGambleButton()
    {
        if (!IsNavigationPopupActive())
        {
            DisableControl();
            GoToGamble();
            StopGameplayAmbient();
        } 
    }

    /// <summary>
    /// The popup counts as active whenever its static instance is set, visible or not.
    /// </summary>
    bool IsNavigationPopupActive()
    {
        if (NavigationPopup.instance != null)
        {
            return true;
        }

        return false;
    }

    void GoToGamble()
    {
        TransitionController.Instance.SwitchScene(Scenes.Gamble);
    }

    void DisableControl()
    {
        buttonsManagerObject.SetActive(false);
    }

    void StopGameplayAmbient()
    {
        AudioController.instance.StopGameplayAmbient();
    }

    /// <summary>
    /// The button is hidden here and shown by the coroutine started in Start, so it appears 0.2 s
    /// after the ribbon loads.
    /// </summary>
    private void Awake()
    {
        Singleton();
        HideButtons();
    }

    private void Singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void HideButtons()
    {
        gambleButtonObject.SetActive(false);
    }

    void ShowButtons()
    {
        gambleButtonObject.SetActive(true);
    }

    private void Start()
    {
        StartCoroutine(Coroutine_ShowButton());
    }

    IEnumerator Coroutine_ShowButton()
    {
        yield return new WaitForSeconds(0.2f);
        ShowButtons();
        yield return null;
    }
}
