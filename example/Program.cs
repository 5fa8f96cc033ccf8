/*
 * Drives a run of the title screen with no editor: it creates the coins, audio, music and camera
 * objects, sets up the Modules prefabs for the daily reward client, its popup and the navigation
 * menu, then adds a TitleScenario and steps frames. The coin count is read before the title object
 * exists, so the last line can show what the reward changed. On each frame the loop looks for a
 * Popup and hands the first one it finds to TapThrough, once. The loop stops as soon as
 * NavigationPopup.instance is set, or after 1000 frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CylaLin.GameEvents;
using EverydayReward;

// The start: plays the engine's part for the title screen. It builds the scene and its prefabs in code, as the
// engine would load them, runs frames, and taps through the daily reward as a player would.
public static class Program
{
    public static void Main()
    {
        Engine.SetScreen(1080, 1920);
        Console.WriteLine("Saves: " + Application.persistentDataPath);

        // Created first, because its Awake makes it the instance and loads the saved coins, so
        // later code that reads CoinsStorage.instance finds them.
        var coins = new GameObject("Coins Storage").AddComponent<CoinsStorage>();
        var audio = new GameObject("Audio").AddComponent<AudioController>();
        // Play and StopGameplayAmbient use these two sources directly, so both must be set before
        // any sound plays.
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        audio.ambientSource = audio.gameObject.AddComponent<AudioSource>();
        var music = new GameObject("Music").AddComponent<Music>();
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        music.titleMusic = new AudioClip { name = "title" };
        new GameObject("Main Camera").AddComponent<Camera>();

        var modules = new GameObject("Modules").AddComponent<Modules>();
        // Prefab roots start inactive, so their components do not run as live scene objects.
        modules.everydayRewardPrefab = Engine.MakePrefab(Prefab("Everyday Reward").AddComponent<Client>());
        modules.everydayRewardPrefab.popupPrefab = Engine.MakePrefab(BuildPopup());
        var menu = Prefab("Navigation Menu");
        menu.AddComponent<NavigationPopup>();
        modules.arcadeNavMenuPrefab = Engine.MakePrefab(menu);

        // Read before TitleScenario is added, so it holds the total from before any daily reward.
        int coinsBefore = coins.GetCoins();
        new GameObject("Title").AddComponent<TitleScenario>();

        bool rewarded = false;
        // At most 1000 frames of 0.02 s, that is 20 s of game time; the loop ends early once the
        // navigation menu sets its instance.
        for (int frame = 0; frame < 1000 && NavigationPopup.instance == null; frame++)
        {
            Engine.Frame(0.02f);
            var popups = UnityEngine.Object.FindObjectsOfType<Popup>();
            // The rewarded flag makes this one-shot: later frames that still find a Popup do not
            // tap through again.
            if (!rewarded && popups.Length > 0)
            {
                rewarded = true;
                TapThrough(popups[0]);
            }
        }

        Console.WriteLine("Title music: " + (music.audioSource.isPlaying ? music.audioSource.clip.name : "none"));
        Console.WriteLine(rewarded ? "Daily reward taken." : "No daily reward due.");
        // The backslashes escape the colons in the custom TimeSpan format, which gives
        // hours:minutes:seconds.
        Console.WriteLine("Next daily reward in " + new Conditions().GetRemainingTime().ToString(@"hh\:mm\:ss") + ".");
        Console.WriteLine("Coins: " + coinsBefore + " -> " + coins.GetCoins());
        Console.WriteLine("Navigation menu " + (NavigationPopup.instance != null ? "opened" : "did not open") + " at " + Time.time.ToString("0.00") + " s.");
    }

    // The player waits for the items, takes the reward, closes the popup; the engine ends the hide animation.
    static void TapThrough(Popup _popup)
    {
        // The item status objects are read only after these two seconds have run.
        Engine.Run(2f);
        for (int i = 0; i < _popup.items.Length; i++)
        {
            // Only a day whose Rewarding object is active gets printed; if none is active, nothing
            // prints and Reward still runs.
            if (_popup.items[i].statusRewarding.activeSelf)
                Console.WriteLine("Daily reward popup: day " + (i + 1) + " of " + _popup.items.Length + ", next reward in " + _popup.timerLabel.text);
        }
        _popup.Reward();
        _popup.OnClose();
        Engine.Run(0.5f);
        // The popup's Animator has no controller set here, so OnFadedOut is sent directly to
        // finish the hide.
        _popup.gameObject.SendMessage("OnFadedOut");
    }

    /// <summary>
    /// Children added with Child under this inactive root are inactive in the hierarchy too.
    /// </summary>
    static GameObject Prefab(string _name)
    {
        var go = new GameObject(_name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject _parent, string _name)
    {
        var go = new GameObject(_name);
        go.transform.SetParent(_parent.transform);
        return go;
    }

    /// <summary>
    /// Builds the daily reward popup prefab: a canvas root holding Popup, a timer label, one shared
    /// particles object, and the day items.
    /// </summary>
    static GameObject BuildPopup()
    {
        var root = Prefab("Everyday Reward Popup");
        root.AddComponent<Canvas>();
        var popup = root.AddComponent<Popup>();
        popup.animatorComponent = root.AddComponent<Animator>();
        popup.timerLabel = Child(root, "Timer").AddComponent<Text>();
        popup.eventOnCoinsValueChanged = ScriptableObject.CreateInstance<GameEvent>();

        var particlesObject = Child(root, "Particles");
        var particles = particlesObject.AddComponent<PopupParticles>();
        particles.rectTransform = particlesObject.AddComponent<RectTransform>();
        particles.coins = Child(particlesObject, "Coins").AddComponent<ParticleSystem>();
        particles.sparks = Child(particlesObject, "Sparks").AddComponent<ParticleSystem>();

        // Five days. Day i+1 rewards 50·(i+1) coins, so 50, 100, 150, 200 and 250.
        popup.items = new PopupItem[5];
        for (int i = 0; i < popup.items.Length; i++)
        {
            var itemObject = Child(root, "Day " + (i + 1));
            var item = itemObject.AddComponent<PopupItem>();
            item.animatorComponent = itemObject.AddComponent<Animator>();
            item.statusComplete = Child(itemObject, "Complete");
            item.statusRewarding = Child(itemObject, "Rewarding");
            item.statusPending = Child(itemObject, "Pending");
            item.baseImage = itemObject.AddComponent<Image>();
            item.dottedBase = new Sprite();

            var reward = itemObject.AddComponent<PopupCoinsReward>();
            reward.coinsToReward = 50 * (i + 1);
            // Every item shares this one PopupParticles object.
            reward.popupParticles = particles;
            reward.shouldEmitCoinsParticles = true;
            reward.rectTransform = itemObject.AddComponent<RectTransform>();
            // A day's onReward calls this item's own RewardCoins.
            item.onReward.AddListener(reward.RewardCoins);
            popup.items[i] = item;
        }
        return root;
    }
}
