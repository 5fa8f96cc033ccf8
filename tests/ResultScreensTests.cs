/*
 * xUnit tests that drive the end-of-level screens through the World base class and the Engine
 * harness, then assert on scene objects, saved files and the active scene. Finishing a level
 * grades the collected coins into a PassableDebriefingMessage, which the fullscreen debrief reads
 * along with the current LevelSummaryMessage to reveal stars, pay coins, save records and
 * statistics, and then show a rate popup or an interstitial before its buttons. Other tests cover
 * the lite passable debrief with its paid skip of the next level, the endless debrief, the offer
 * panel and the gamble ribbon. Most fixtures are built on an inactive root, wired field by field,
 * and only then activated, so the components' own start-up sees every reference already set. Nav()
 * must run before any test that changes scenes, because its Loads counter is how those tests count
 * transitions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CylaLin;
using CylaLin.GameEvents;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using R = PassableLevelResult;

/// <summary>
/// Each fact builds its own objects on top of World; files that a test expects, such as level
/// records, coins data and "pstat", are read back through the shared dataPath.
/// </summary>
public class ResultScreensTests : World
{
    /// <summary>
    /// Registers as an ISceneControllerDestroyable, and each DestroyScene call adds one to n, so
    /// the tests compare n with the number of scene changes they expect: four button pairs in
    /// FullscreenButtons_OneTapEach give 4.
    /// </summary>
    class Loads : MonoBehaviour, ISceneControllerDestroyable { public int n; public void DestroyScene() { n++; } }

    Loads loads;
    AudioController audio;

    /// <summary>
    /// The ambient source is started here so that tests can later check which navigations stop it.
    /// The counter is kept with DontDestroyOnLoad, or it would be lost on the first scene load.
    /// </summary>
    void Nav()
    {
        audio = Make<AudioController>("audio");
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        audio.ambientSource = audio.gameObject.AddComponent<AudioSource>();
        audio.ambientSource.Play();
        Make<TransitionController>();
        loads = Make<Loads>();
        Object.DontDestroyOnLoad(loads);
    }

    static string Scene() => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Children are named "c" and can start inactive; the debrief stars are made that way so that
    /// the reveal sequence is what switches them on.
    /// </summary>
    static GameObject Child(GameObject p, bool on = true) { var g = new GameObject("c"); g.transform.SetParent(p.transform); g.SetActive(on); return g; }
    static T Child<T>(GameObject p) where T : Component => Child(p).AddComponent<T>();
    /// <summary>
    /// The object stays inactive while the component is added, so Unity does not run its Awake on
    /// the template before Engine.MakePrefab turns it into a prefab.
    /// </summary>
    static T Prefab<T>() where T : Component
    {
        var g = new GameObject("p"); g.SetActive(false);
        var c = g.AddComponent<T>();
        Engine.MakePrefab(g); g.SetActive(true);
        return c;
    }
    /// <summary>
    /// Any earlier summary instance is destroyed first so that only the newly generated one is
    /// current. Index i maps to level file passable_0(i+1): 0 gives passable_01 and 4 gives
    /// passable_05.
    /// </summary>
    static void Level(int i)
    {
        if (LevelSummaryMessage.instance != null) Object.DestroyImmediate(LevelSummaryMessage.instance.gameObject);
        LevelSummaryMessage.GenerateLevelSummaryMessage(LevelsSequence.GetPassableLevelsSequence()[i]);
    }
    /// <summary>
    /// The coin grade that the fullscreen debrief reads when it decides how many stars to show.
    /// </summary>
    static void Result(R r) => new GameObject("m").AddComponent<PassableDebriefingMessage>().coinsResult = r;
    static void Save(string f, int stars) => AdventureLevelSerializableData.Save(new AdventureLevelSerializableData { starsAchieved = stars, isUnlocked = true }, f);
    static int Stars(string f) => AdventureLevelSerializableData.Load(f).starsAchieved;
    /// <summary>
    /// Press, one frame, release, so scripts polling input see the key go down within a single
    /// frame.
    /// </summary>
    static void Key(KeyCode k) { Engine.PressKey(k); Engine.Frame(); Engine.ReleaseKey(k); }
    static void Stats(int finished) { var s = PlayerStatistics.GetData(); s.SetLevelsFinishedCount(finished); PlayerStatistics.Save(s); }

    /// <summary>
    /// Builds a DebriefPassableFullscreen with all three stars inactive and the buttons present.
    /// The coin label is a separate DebriefingCoinsLabel that tests reach through its instance.
    /// With prefab set to true, the root becomes a prefab template, which Handles.prefabOfDebrief
    /// instantiates when the player finishes.
    /// </summary>
    static DebriefPassableFullscreen Full(bool prefab = false)
    {
        var r = new GameObject("debrief"); r.SetActive(false);
        var d = r.AddComponent<DebriefPassableFullscreen>();
        var s = d.canvasCoinsSpawner = Child<CanvasTravelingObjectSpawner>(r);
        s.endPoint = Child(r).transform;
        s.coinPrefab = Engine.MakePrefab(new GameObject("coin"));
        d.starOne = Child(r, false); d.starTwo = Child(r, false); d.starThree = Child(r, false);
        d.buttons = Child(r); d.backButton = Child(r); d.rewardedVideoButton = Child(r);
        d.starParticles = Child<ParticleSystem>(r);
        d.prefabOfRateUsPopup = Prefab<DestroyablePopup>().gameObject;
        d.labelOflevelNumber = Child<Text>(r);
        d.onPassableDebriefShown = ScriptableObject.CreateInstance<GameEvent>();
        d.isArcadeEnabled = ScriptableObject.CreateInstance<BoolParameter>();
        Child<DebriefingCoinsLabel>(r).coinsLabel = Child<Text>(r);
        if (prefab) Engine.MakePrefab(r);
        r.SetActive(true);
        return d;
    }

    /// <summary>
    /// With coinsForRegular 5 and coinsForBest 10, a count of 5 grades Regular, 4 grades Bad and 10
    /// grades Best. A Regular result shows two stars once the instantiated debrief has run for
    /// three seconds.
    /// </summary>
    [Fact]
    public void Finish_DisablesTrigger_GradesRound_StartsResultScreen()
    {
        var data = Make<GameplayData>(); data.isHeroAlive = true; data.SetCoins(5);
        var h = Make<CylaLin.Handles>(); h.coinsForRegular = 5; h.coinsForBest = 10;
        h.prefabOfDebrief = Full(true).gameObject;
        var f = Make<FinishTrigger>("finish");
        var box = f.gameObject.AddComponent<BoxCollider>();
        f.pointOfParticles1 = f.pointOfParticles2 = f.transform;
        f.confettiParticles = Child<ParticleSystem>(f.gameObject);
        f.confettiParticles.gameObject.SetActive(false);

        // Unity's physics would normally call OnTriggerEnter; SendMessage calls it directly with a
        // collider that has no special setup.
        f.SendMessage("OnTriggerEnter", new GameObject("hero").AddComponent<BoxCollider>());
        Assert.False(box.enabled);
        Assert.False(data.isHeroAlive);
        Assert.Equal(40, f.confettiParticles.emitted);
        Assert.Equal(R.Regular, PassableDebriefingMessage.instance.coinsResult);
        Engine.Run(3f);
        var d = Object.FindObjectOfType<DebriefPassableFullscreen>();
        Assert.True(d.starTwo.activeSelf);
        Assert.False(d.starThree.activeSelf);

        data.SetCoins(4); h.OnPlayerFinished();
        Assert.Equal(R.Bad, PassableDebriefingMessage.instance.coinsResult);
        // The message from the Bad round is removed before grading the Best round.
        Object.DestroyImmediate(PassableDebriefingMessage.instance.gameObject);
        data.SetCoins(10); h.OnPlayerFinished();
        Assert.Equal(R.Best, PassableDebriefingMessage.instance.coinsResult);
    }

    /// <summary>
    /// Level index 4 is the fifth level, and Stats(4) means this finish is the fifth. After one
    /// frame the record already holds 3 stars, the finished count reads 5 and the arcade-notified
    /// flag is set, while all buttons are still hidden. Coins go from 10 to 13 about 1.15 s in, and
    /// the saved "cdata" file shows 13 while the label still reads 10. After the third star they
    /// reach 35, and the buttons appear only 0.6 s after the rate popup is closed.
    /// </summary>
    [Fact]
    public void FirstBestFinishOfFifthLevel_StarsCoinsRecordStatistics_ThenRatePopupThenButtons()
    {
        Nav();
        var coins = Make<CoinsStorage>(); coins.SetCoins(10);
        Stats(4);
        Level(4); Result(R.Best);
        var d = Full();
        var label = DebriefingCoinsLabel.instance.coinsLabel;
        Engine.Frame();
        Assert.False(d.buttons.activeSelf || d.backButton.activeSelf || d.rewardedVideoButton.activeSelf);
        Assert.Equal("5", d.labelOflevelNumber.text);
        Assert.Equal(3, Stars("passable_05"));
        Assert.True(AdventureLevelSerializableData.Load("passable_05").isUnlocked);
        var st = PlayerStatistics.GetData();
        Assert.Equal(5, st.GetLevelsFinishedCount());
        Assert.True(st.IsPlayerNotifiedAboutArcadeMode());

        Engine.Run(1.05f);
        Assert.True(d.starOne.activeSelf);
        Assert.False(d.starTwo.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal(13, coins.GetCoins());
        Assert.Equal("13", Serializer.Deserialize<CoinsSerializableData>(dataPath + "/cdata").value);
        Assert.Equal("10", label.text);

        Engine.Run(2f);
        Assert.True(d.starThree.activeSelf);
        Assert.Equal(45, d.starParticles.emitted);
        Assert.Equal(35, coins.GetCoins());
        Assert.Equal("35", label.text);
        var popup = Object.FindObjectOfType<DestroyablePopup>();
        Assert.NotNull(popup);
        Assert.False(d.buttons.activeSelf);
        popup.OnClose();
        Engine.Run(0.6f);
        Assert.True(d.buttons.activeSelf && d.backButton.activeSelf);
    }

    /// <summary>
    /// An earlier record of 2 stars means a Best result pays only for the third star: 15 coins from
    /// zero. A level already counted leaves the finished count at 5 and does not set the arcade
    /// notification. With an interval of 0 and a loaded interstitial, the close callback is
    /// assigned instead of a rate popup being shown. With arcade enabled, the back button stays
    /// hidden while the rewarded-video button comes up with the rest, though not on the first
    /// frame.
    /// </summary>
    [Fact]
    public void RecordOfTwo_OnlyStarThreePays_NoRecount_InterstitialThenButtonsWithoutBackInArcade()
    {
        Nav();
        var coins = Make<CoinsStorage>();
        Save("passable_04", 2);
        Stats(5);
        var ads = Make<AdsManager>(); ads.isInterstitialLoaded = ads.isRewardedVideoLoaded = true;
        Make<MonetizationMetrics>().interstitialInterval = 0;
        Level(3); Result(R.Best);
        var d = Full();
        d.isArcadeEnabled.value = true;
        Engine.Frame();
        Assert.False(d.rewardedVideoButton.activeSelf);

        Engine.Run(4f);
        Assert.True(d.starThree.activeSelf);
        Assert.Equal(15, coins.GetCoins());
        Assert.Equal(3, Stars("passable_04"));
        var st = PlayerStatistics.GetData();
        Assert.Equal(5, st.GetLevelsFinishedCount());
        Assert.False(st.IsPlayerNotifiedAboutArcadeMode());
        Assert.Null(Object.FindObjectOfType<DestroyablePopup>());
        Assert.NotNull(ads.onInterstitialClosed);
        Assert.True(d.buttons.activeSelf && d.rewardedVideoButton.activeSelf);
        Assert.False(d.backButton.activeSelf);
    }

    /// <summary>
    /// A Bad replay shows one star but keeps the stored record of 3 and pays nothing. Because the
    /// no-ads purchase is set, no interstitial callback is registered even though one is loaded and
    /// the interval is 0.
    /// </summary>
    [Fact]
    public void WorseReplay_KeepsRecord_NoCoins_NoAdsPaidGivesButtons()
    {
        Nav();
        var coins = Make<CoinsStorage>();
        Save("passable_01", 3);
        var ads = Make<AdsManager>(); ads.isInterstitialLoaded = true; ads.SetNoAdsPurchased(true);
        Make<MonetizationMetrics>().interstitialInterval = 0;
        Level(0); Result(R.Bad);
        var d = Full();

        Engine.Run(2f);
        Assert.True(d.starOne.activeSelf);
        Assert.False(d.starTwo.activeSelf || d.starThree.activeSelf);
        Assert.Equal(0, coins.GetCoins());
        Assert.Equal(3, Stars("passable_01"));
        Assert.Null(ads.onInterstitialClosed);
        Assert.True(d.buttons.activeSelf && d.backButton.activeSelf);
    }

    /// <summary>
    /// Without a summary or result message, the screen still plays out to three stars and the
    /// buttons, but the only file in dataPath is the statistics file, and the finished count stays
    /// 0.
    /// </summary>
    [Fact]
    public void WithoutMessages_ThreeStarsAndNothingSaved()
    {
        var d = Full();
        Engine.Run(3f);
        Assert.True(d.starThree.activeSelf && d.buttons.activeSelf);
        Assert.Equal("124", DebriefingCoinsLabel.instance.coinsLabel.text);
        Assert.Equal("pstat", Path.GetFileName(Assert.Single(Directory.GetFiles(dataPath))));
        Assert.Equal(0, PlayerStatistics.GetData().GetLevelsFinishedCount());
    }

    /// <summary>
    /// Each button is called twice, but only one scene change is counted per pair. OnNext also
    /// moves the summary from level 1 to passable_02.
    /// </summary>
    [Fact]
    public void FullscreenButtons_OneTapEach()
    {
        Nav();
        var m = Make<Modules>();
        Object.DontDestroyOnLoad(m);
        m.levelsSelectingMenuPrefab = Prefab<NavigationPopup>();
        m.transitionPrefab = Engine.MakePrefab(new GameObject("transition"));
        Level(0);
        var d = Full(); d.OnNext(); d.OnNext();
        Assert.Equal("passable_02", LevelSummaryMessage.instance.summary.filename);
        Assert.Equal("Gameplay", Scene());
        d = Full(); d.OnHeroes(); d.OnHeroes();
        Assert.Equal("CharactersStore", Scene());
        d = Full(); d.OnReplay(); d.OnReplay();
        Assert.Equal("Gameplay", Scene());
        d = Full(); d.OnBackButton(); d.OnBackButton();
        Assert.Equal("EasyLevelsStore", Scene());
        // Four pairs so far give 4 loads, which shows that the second tap of each pair did
        // nothing.
        Assert.Equal(4, loads.n);
        Full().OnHome();
        Assert.Equal("GameMode", Scene());

        // On level index 5, OnNext opens the NavigationPopup instead of loading a scene. OnLevels
        // does not add a second popup while one is open, but it does open a new one after the old
        // one closes and a frame passes. The counter ends at 5 across all navigations in this
        // test.
        Level(5);
        d = Full(); d.OnNext();
        var menu = NavigationPopup.instance;
        Assert.NotNull(menu);
        d.OnLevels();
        Assert.Single(Object.FindObjectsOfType<NavigationPopup>());
        menu.OnClose();
        Engine.Frame();
        Assert.Null(NavigationPopup.instance);
        d.OnLevels();
        Assert.NotNull(NavigationPopup.instance);
        Assert.Equal(5, loads.n);
    }

    /// <summary>
    /// Builds a DebriefPassableLite with two reveal buttons, a 0.5 s delay after the panel and 0.2
    /// s between buttons. The next button's click goes to OnNext. A frame is run before returning
    /// so that the screen has already decided its next-button state.
    /// </summary>
    static DebriefPassableLite Lite()
    {
        var r = new GameObject("lite"); r.SetActive(false);
        var d = r.AddComponent<DebriefPassableLite>();
        d.confirmButtonAnimation = Child(r, false);
        var al = d.priceLabelAlignment = Child<AlignObjectWithTextMesh>(r);
        al.textMesh = d.priceLabel = Child<TextMesh>(al.gameObject);
        al.icon = Child(al.gameObject).transform;
        al.characterWidth = 1;
        d.panelAnimation = Child<Animation>(r);
        d.buttons = new List<GameObject> { Child(r), Child(r) };
        d.buttonsManagerObject = Child(r);
        d.optionsPrefab = Prefab<DestroyablePopup>().gameObject;
        d.intervalAfterPanel = 0.5f; d.intervalBetweenButtons = 0.2f;
        d.nextBtnSpriteRenderer = Child<SpriteRenderer>(r);
        d.nextButtonComponent = d.nextBtnSpriteRenderer.gameObject.AddComponent<Button3DSwapObject>();
        d.nextButtonComponent.onClick.AddListener(d.OnNext);
        d.activeNextSprite = new Sprite(); d.inactiveNextSprite = new Sprite();
        r.SetActive(true);
        Engine.Frame();
        return d;
    }

    /// <summary>
    /// Three cases are covered. Level index 2 with 150 coins gets no skip offer: the button shows
    /// the inactive sprite, no price is shown, and a tap does not open the confirmation. Level
    /// index 0 under DisableSkipLevel gets no offer either. Level index 0 without DisableSkipLevel
    /// offers the skip for "100".
    /// </summary>
    [Fact]
    public void Lite_LockedNext_OfferedOnlyWhenSkippableAndAffordable_ThenBought()
    {
        Nav();
        var coins = Make<CoinsStorage>(); coins.SetCoins(150);
        var mark = Make<PassableStoreBookmark>();
        Level(2);
        var d = Lite();
        Assert.Same(d.inactiveNextSprite, d.nextBtnSpriteRenderer.sprite);
        Assert.False(d.nextButtonComponent.isActive || d.priceLabelAlignment.gameObject.activeSelf);
        d.nextButtonComponent.SendMessage("OnMouseUpAsButton");
        Assert.False(d.confirmButtonAnimation.activeSelf);
        Object.DestroyImmediate(d.gameObject);

        var off = Make<DisableSkipLevel>();
        Level(0);
        d = Lite();
        Assert.False(d.nextButtonComponent.isActive || d.priceLabelAlignment.gameObject.activeSelf);
        Object.DestroyImmediate(off.gameObject);
        Object.DestroyImmediate(d.gameObject);

        // The summary from Level(0) is still current here, because only the debrief and the
        // DisableSkipLevel object were destroyed.
        d = Lite();
        Assert.True(d.nextButtonComponent.isActive && d.priceLabelAlignment.gameObject.activeSelf);
        Assert.Equal("100", d.priceLabel.text);
        // The asserted icon offset of 3 goes with a three-character price at characterWidth 1.
        Assert.Equal(3f, d.priceLabelAlignment.icon.localPosition.x);
        d.nextButtonComponent.SendMessage("OnMouseUpAsButton");
        Assert.True(d.confirmButtonAnimation.activeSelf);
        // Tapping the offered button only shows the confirmation; nothing has been loaded yet.
        Assert.Equal(0, loads.n);
        // Confirming spends 100 of the 150 coins, unlocks and selects passable_02, loads Gameplay
        // and moves the store bookmark to item 1.
        d.OnConfirmPurchaseLevelButton();
        Assert.Equal(50, coins.GetCoins());
        Assert.True(AdventureLevelSerializableData.Load("passable_02").isUnlocked);
        Assert.Equal("passable_02", LevelSummaryMessage.instance.summary.filename);
        Assert.Equal("Gameplay", Scene());
        Assert.Equal(1, mark.currentItem);
    }

    /// <summary>
    /// An unlocked record for the following level makes next free: the active sprite is shown and
    /// there is no price. On level index 5, next leads to the store that matches the bookmark's
    /// hard-mode flag rather than to a level.
    /// </summary>
    [Fact]
    public void Lite_NextOpenByRecords_AfterLastGoesToStore_AndOtherButtons()
    {
        Nav();
        Make<ServicesManager>();
        var mark = Make<PassableStoreBookmark>(); mark.isHardMode = true;
        AdventureLevelSerializableData.Save(new AdventureLevelSerializableData { isUnlocked = true }, "passable_03");
        Level(1);
        var d = Lite();
        Assert.True(d.nextButtonComponent.isActive);
        Assert.Same(d.activeNextSprite, d.nextBtnSpriteRenderer.sprite);
        Assert.False(d.priceLabelAlignment.gameObject.activeSelf);
        Object.DestroyImmediate(d.gameObject);

        Save("passable_06", 1);
        Level(5);
        d = Lite();
        // Keeps the debrief alive across the scene loads below, so the later button calls still
        // reach it.
        Object.DontDestroyOnLoad(d);
        d.OnAchievements();
        Assert.Equal(1, Engine.achievementsShown);
        // The options popup hides the buttons manager, which comes back only after the popup
        // closes and one frame passes.
        d.OnOptions();
        Assert.False(d.buttonsManagerObject.activeSelf);
        Object.FindObjectOfType<DestroyablePopup>().OnClose();
        Engine.Frame();
        Assert.True(d.buttonsManagerObject.activeSelf);
        d.nextButtonComponent.SendMessage("OnMouseUpAsButton");
        Assert.Equal("HardcoreLevelsStore", Scene());
        d.OnReplay();
        Assert.Equal("Gameplay", Scene());
        Assert.False(d.buttonsManagerObject.activeSelf);
        d.OnHeroes();
        Assert.Equal("CharactersStore", Scene());
        mark.isHardMode = false;
        d.OnLevels();
        Assert.Equal("EasyLevelsStore", Scene());
    }

    /// <summary>
    /// The test driver shows the panel on Alpha1, and the buttons follow at 0.5 s and 0.7 s,
    /// checked with small margins. Space hides everything.
    /// </summary>
    [Fact]
    public void LiteTest_KeysShowPanelThenButtonsOneByOne_HideStopsReveal()
    {
        var d = Lite();
        Make<DebriefPassableLite_TEST>().debriefObject = d;
        GameObject panel = d.panelAnimation.gameObject, b0 = d.buttons[0], b1 = d.buttons[1];
        Assert.False(panel.activeSelf || b0.activeSelf);
        Key(KeyCode.Alpha1);
        Assert.True(panel.activeSelf);
        Assert.False(b0.activeSelf);
        Engine.Run(0.55f);
        Assert.True(b0.activeSelf);
        Assert.False(b1.activeSelf);
        Engine.Run(0.2f);
        Assert.True(b1.activeSelf);
        Key(KeyCode.Space);
        Assert.False(panel.activeSelf || b0.activeSelf || b1.activeSelf);
        // Hiding right after showing must also cancel the pending reveal, so nothing reappears
        // after a full second.
        Key(KeyCode.Alpha1);
        Key(KeyCode.Space);
        Engine.Run(1f);
        Assert.False(panel.activeSelf || b0.activeSelf || b1.activeSelf);
    }

    /// <summary>
    /// The endless screen reveals its buttons on the same 0.5 s and 0.2 s schedule. Its test driver
    /// hides them with D and shows them again with A, and they are all back within 0.75 s. The root
    /// is kept with DontDestroyOnLoad so that it survives the navigations at the end.
    /// </summary>
    [Fact]
    public void Endless_RevealsButtonsOneByOne_AndNavigates()
    {
        Nav();
        Make<ServicesManager>();
        var r = new GameObject("endless"); r.SetActive(false);
        var d = r.AddComponent<DebriefEndlessLite>();
        GameObject b0 = Child(r), b1 = Child(r);
        d.buttons = new List<GameObject> { b0, b1 };
        d.intervalAfterPanel = 0.5f; d.intervalBetweenButtons = 0.2f;
        d.buttonsManagerObject = Child(r);
        d.optionsPrefab = Prefab<DestroyablePopup>().gameObject;
        r.SetActive(true);
        Object.DontDestroyOnLoad(r);
        Make<DebriefEndlessLite_TEST>().debrief = d;
        Assert.False(b0.activeSelf || b1.activeSelf);
        Engine.Frame();
        Engine.Run(0.55f);
        Assert.True(b0.activeSelf);
        Assert.False(b1.activeSelf);
        Engine.Run(0.2f);
        Assert.True(b1.activeSelf);
        Key(KeyCode.D);
        Assert.False(b0.activeSelf || b1.activeSelf);
        Key(KeyCode.A);
        Engine.Run(0.75f);
        Assert.True(b0.activeSelf && b1.activeSelf);

        d.OnLeaders();
        Assert.Equal(1, Engine.leaderboardsShown);
        d.OnOptions();
        Assert.False(d.buttonsManagerObject.activeSelf);
        Object.FindObjectOfType<DestroyablePopup>().OnClose();
        Engine.Frame();
        Assert.True(d.buttonsManagerObject.activeSelf);
        // Replay leaves the ambient sound playing, while Heroes and Levels stop it. It is
        // restarted before Levels so that the second stop can be observed, and Levels here goes to
        // the arcade store.
        d.OnReplay();
        Assert.Equal("Gameplay", Scene());
        Assert.True(audio.ambientSource.isPlaying);
        Assert.False(d.buttonsManagerObject.activeSelf);
        d.OnHeroes();
        Assert.Equal("CharactersStore", Scene());
        Assert.False(audio.ambientSource.isPlaying);
        audio.ambientSource.Play();
        d.OnLevels();
        Assert.Equal("ArcadeLevelsStore", Scene());
        Assert.False(audio.ambientSource.isPlaying);
    }

    /// <summary>
    /// Placement depends on how many offers are shown. The gambling offer alone sits on the middle
    /// line (y 50). With both offers, gambling moves to the top (100) and video to the bottom
    /// (-100). Removing the video offer puts gambling back in the middle.
    /// </summary>
    [Fact]
    public void Offers_LinesByCount_GamblingOnceUnlessNavigationOpen_VideoOnePress()
    {
        Nav();
        var r = new GameObject("offers"); r.SetActive(false);
        var o = r.AddComponent<DebriefLiteOffer>();
        o.gamblingOfferObject = Child(r); o.videoOfferObject = Child(r);
        var g = o.gamblingOfferObject.AddComponent<RectTransform>();
        var v = o.videoOfferObject.AddComponent<RectTransform>();
        o.lineTopPosition = new Vector3(0, 100, 0);
        o.lineMiddlePosition = new Vector3(0, 50, 0);
        o.lineBottomPosition = new Vector3(0, -100, 0);
        r.SetActive(true);
        Assert.False(o.gamblingOfferObject.activeSelf || o.videoOfferObject.activeSelf);
        o.ShowOffers(true, false);
        Assert.True(o.gamblingOfferObject.activeSelf);
        Assert.Equal(new Vector2(0, 50), g.anchoredPosition);
        o.ShowOffers(true, true);
        Assert.True(o.videoOfferObject.activeSelf);
        Assert.Equal(new Vector2(0, 100), g.anchoredPosition);
        Assert.Equal(new Vector2(0, -100), v.anchoredPosition);
        o.DestroyVideoOffer();
        Assert.False(o.videoOfferObject.activeSelf);
        Assert.Equal(new Vector2(0, 50), g.anchoredPosition);

        // While a NavigationPopup exists, the gambling button does nothing. After it is destroyed,
        // two presses produce a single load of the Gamble scene and stop the ambient sound.
        var nav = Make<NavigationPopup>();
        o.OnGamblingButton();
        Assert.Equal(0, loads.n);
        Object.DestroyImmediate(nav.gameObject);
        o.OnGamblingButton(); o.OnGamblingButton();
        Assert.Equal(1, loads.n);
        Assert.Equal("Gamble", Scene());
        Assert.False(audio.ambientSource.isPlaying);

        // Console output is captured, and restored in finally even if a call throws. A split count
        // of 2 means the text appeared exactly once across both presses.
        var log = new StringWriter(); var old = Console.Out;
        Console.SetOut(log);
        try { o.OnVideoButton(); o.OnVideoButton(); } finally { Console.SetOut(old); }
        Assert.Equal(2, log.ToString().Split("On Video Button").Length);
    }

    /// <summary>
    /// The ribbon is a single instance. The gamble button is still hidden at 0.15 s after the first
    /// frame and shown by 0.25 s. Pressing it while navigation is open does nothing and leaves the
    /// buttons manager visible; otherwise it loads Gamble, hides the manager and stops the ambient
    /// sound.
    /// </summary>
    [Fact]
    public void GambleRibbon_ButtonAfterDelay_PressGoesToGambleUnlessNavigationOpen_SecondRemoved()
    {
        Nav();
        GambleRibbon Rib()
        {
            var r = new GameObject("ribbon"); r.SetActive(false);
            var x = r.AddComponent<GambleRibbon>();
            x.gambleButtonObject = Child(r); x.buttonsManagerObject = Child(r);
            r.SetActive(true);
            return x;
        }
        var g = Rib();
        // The second ribbon removes itself. Unity's overloaded == reports a destroyed object as
        // null, which Assert.Null, checking the plain reference, would not.
        Assert.True(Rib() == null);
        Assert.Same(g, GambleRibbon.instance);
        Engine.Frame();
        Engine.Run(0.15f);
        Assert.False(g.gambleButtonObject.activeSelf);
        Engine.Run(0.1f);
        Assert.True(g.gambleButtonObject.activeSelf);

        var nav = Make<NavigationPopup>();
        g.OnGambleButton();
        Assert.Equal(0, loads.n);
        Assert.True(g.buttonsManagerObject.activeSelf);
        Object.DestroyImmediate(nav.gameObject);
        g.OnGambleButton();
        Assert.Equal("Gamble", Scene());
        Assert.False(g.buttonsManagerObject.activeSelf);
        Assert.False(audio.ambientSource.isPlaying);
    }
}
