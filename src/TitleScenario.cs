/*
 * On the title screen, starts the title music and spawns the everyday reward. When that reward is
 * closed, the arcade navigation menu is spawned after 0.3 s; when it is cancelled, after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleScenario : MonoBehaviour
{
    private void Start()
    {
        ProcessScenario();
        ProcessMusic();
    }

    private void ProcessMusic()
    {
        if (AudioController.instance == null)
            return;
        
        Music.Instance.PlayTitleMusic();
    }

    private void ProcessScenario()
    {
        SpawnEverydayReward();
    }

    /// <summary>
    /// The callbacks are set on the returned client right after it is instantiated, and both lead
    /// to the same delayed menu spawn.
    /// </summary>
    private void SpawnEverydayReward()
    {
        var client = Modules.instance.InstantiateEverydayReward();
        client.OnRewardComplete = OnEverydayRewardClosed;
        client.OnRewardCancelled = OnEverydayRewardCancelled;
    }

    private void OnEverydayRewardClosed()
    {
        StartCoroutine(CoroutineSpawnNavigationMenu(0.3f));
    }

    private void OnEverydayRewardCancelled()
    {
        StartCoroutine(CoroutineSpawnNavigationMenu(0.5f));
    }

    private IEnumerator CoroutineSpawnNavigationMenu(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        SpawnNavigationMenu();
        
        yield return null;
    }

    private void SpawnNavigationMenu()
    {
        Modules.instance.InstantiateArcadeNavMenu();
    }
}
