/*
 * Keeps one music player through scene loads, later copies destroying themselves, and plays the
 * title or in-game clip on its single AudioSource; each call swaps the clip and restarts from the
 * beginning, even the same clip.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    public static Music Instance;

    public AudioSource audioSource;
    public AudioClip titleMusic;
    public AudioClip dynamicMusic;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayTitleMusic()
    {
        PlayClip(titleMusic);
    }

    public void PlayDynamicMusic()
    {
        PlayClip(dynamicMusic);
    }

    void PlayClip(AudioClip _clip)
    {
        audioSource.clip = _clip;
        audioSource.Play();
    }
}
