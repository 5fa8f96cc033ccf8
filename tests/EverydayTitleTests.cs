/*
 * Drives the daily reward popup, the title screen's reward-then-menu sequence and the everyday
 * collecting challenge through simulated frames and time, checking saved state, labels, animator
 * triggers and coin totals. Small helpers build inactive template objects, write save files with
 * back-dated timestamps and read back the saved coin value, so each test can set up a due or
 * not-yet-due reward before any component wakes. RewardPopup, CharacterItem, Title, Services,
 * Level and Challenge assemble the scene pieces by hand. Services must run before Challenge,
 * because the challenge takes its label and popup prefabs from the fields Services fills.
 */
using System;
using System.IO;
using Characters;
using static Characters.UniqueCharacter;
using CylaLin;
using CylaLin.GameEvents;
using EverydayCollecting;
using EverydayReward;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Obj = UnityEngine.Object;

public class EverydayTitleTests : World
{
    /// <summary>
    /// Objects start inactive so their fields can be wired before any component on them wakes.
    /// </summary>
    static GameObject Pre(string n = "p") { var g = new GameObject(n); g.SetActive(false); return g; }
    static GameObject Kid(GameObject p) { var g = new GameObject(); g.transform.SetParent(p.transform); return g; }
    static string F(UniqueCharacter u) => Files.GetFilenameByConcreteResultType(u);
    static bool Nav => NavigationPopup.instance != null;
    static bool Open => CollectingChallenge.instance != null;
    static T Found<T>() where T : Obj => Obj.FindObjectOfType<T>();
    /// <summary>
    /// Reads the coins save file under dataPath and parses its string value, so a test can check
    /// that coins were written to disk and not only held in memory.
    /// </summary>
    int Saved() => int.Parse(Serializer.Deserialize<CoinsSerializableData>(dataPath + "/cdata").value);
    static EverydayCollectableItem[] Items => Obj.FindObjectsOfType<EverydayCollectableItem>();
    /// <summary>
    /// Marks a reward as due: the last claim was 16 hours ago, and the given index is the day the
    /// popup then shows as being rewarded.
    /// </summary>
    static void Due(int day) => SerializableData.Save(new SerializableData { LastTimePoint = DateTime.Now.AddHours(-16), Index = day });
    /// <summary>
    /// Moves the collecting challenge's last completion by h hours from now; a negative h means it
    /// finished that many hours ago.
    /// </summary>
    static void Ecc(double h) => EverydayCollectingData.Save(new EverydayCollectingData { LastTimePoint = DateTime.Now.AddHours(h) });

    /// <summary>
    /// Builds a five-day popup template. Each item has complete, rewarding and pending status
    /// children and a coins reward of 10 × (i + 1), so days 0 to 4 give 10, 20, 30, 40 and 50
    /// coins, hooked to the item's onReward event.
    /// </summary>
    static GameObject RewardPopup()
    {
        var r = Pre();
        r.AddComponent<Canvas>();
        var p = r.AddComponent<Popup>();
        p.animatorComponent = r.AddComponent<Animator>();
        p.timerLabel = Kid(r).AddComponent<Text>();
        p.eventOnCoinsValueChanged = ScriptableObject.CreateInstance<GameEvent>();
        p.items = new PopupItem[5];
        for (int i = 0; i < 5; i++)
        {
            var g = Kid(r);
            var it = p.items[i] = g.AddComponent<PopupItem>();
            it.animatorComponent = g.AddComponent<Animator>();
            it.statusComplete = Kid(g); it.statusRewarding = Kid(g); it.statusPending = Kid(g);
            it.baseImage = g.AddComponent<Image>();
            var c = g.AddComponent<PopupCoinsReward>();
            c.coinsToReward = 10 * (i + 1);
            it.onReward.AddListener(c.RewardCoins);
        }
        return Engine.MakePrefab(r);
    }

    static Client RewardClient() { var c = Make<Client>(); c.popupPrefab = RewardPopup(); return c; }

    [Fact]
    public void FirstRunRewardDueInThreeMinutesIsCancelled()
    {
        var c = Make<Client>();
        int n = 0, done = 0;
        c.OnRewardCancelled = () => n++;
        c.OnRewardComplete = () => done++;
        // With no save data the reward is cancelled within 1.5 seconds, no popup is shown and the
        // client destroys itself. The first reward is then set about three minutes out, with 170
        // to 180 seconds remaining.
        Engine.Run(1.5f);
        Assert.Equal((1, 0), (n, done));
        Assert.True(c == null);
        Assert.Null(Found<Popup>());
        Assert.InRange(new Conditions().GetRemainingTime().TotalSeconds, 170, 180);
    }

    [Fact]
    public void DueRewardSavedPopupAfterASecondClosesAndCompletes()
    {
        Due(2);
        var c = RewardClient();
        int done = 0; c.OnRewardComplete = () => done++;
        // With Due(2), one frame is enough for the index to be saved as 3 and the timestamp as
        // now, before the popup even appears.
        Engine.Frame();
        var saved = SerializableData.Load();
        Assert.Equal(3, saved.Index);
        Assert.InRange((DateTime.Now - saved.LastTimePoint).TotalSeconds, 0, 5);
        // The popup is created between 0.9 and 1.02 seconds after the client starts.
        Engine.Run(0.9f);
        Assert.Null(Found<Popup>());
        Engine.Run(0.12f);
        var p = Found<Popup>();
        // Days before 2 show complete, day 2 shows rewarding, and later days show pending with a
        // tiled base image.
        for (int i = 0; i < 5; i++)
        {
            var it = p.items[i];
            Assert.Equal((i < 2, i == 2, i > 2, i > 2), (it.statusComplete.activeSelf, it.statusRewarding.activeSelf, it.statusPending.activeSelf, it.baseImage.type == Image.Type.Tiled));
        }
        // The timer starts one second under 15 hours; 2.5 more seconds bring it down to 57
        // seconds.
        Assert.Equal("14 : 59 : 59", p.timerLabel.text);
        Engine.Run(2.5f);
        Assert.Equal("14 : 59 : 57", p.timerLabel.text);

        int raised = 0; var l = Make<GameEventListener>();
        l.response.AddListener(() => raised++);
        p.eventOnCoinsValueChanged.RegisterListener(l);
        // Closing twice fires the hide trigger and the coins event only once. Completion waits for
        // the OnFadedOut animation message and one more frame, after which popup and client are
        // both destroyed.
        p.OnClose(); p.OnClose();
        Assert.Equal(new[] { "hide" }, p.animatorComponent.triggers);
        Assert.Equal((1, 0), (raised, done));
        p.gameObject.SendMessage("OnFadedOut");
        Engine.Frame();
        Assert.True(done == 1 && p == null && c == null);
    }

    [Fact]
    public void LastDayCyclesToFirstAndCoinsItemSaves()
    {
        // Day 4 is the last of five, so the saved index wraps to 0. Rewarding adds the day-4
        // item's 50 coins to the 5 already stored, giving 55 in memory and in the saved file, and
        // plays that item's reward trigger.
        Due(4);
        var coins = Make<CoinsStorage>(); coins.AddCoins(5);
        RewardClient();
        Engine.Run(1.1f);
        Assert.Equal(0, SerializableData.Load().Index);
        var p = Found<Popup>();
        p.Reward();
        Assert.Equal((55, 55), (coins.GetCoins(), Saved()));
        Assert.Equal(new[] { "reward" }, p.items[4].animatorComponent.triggers);
    }

    /// <summary>
    /// Builds a character reward item that falls back to 100 coins, with sparks and coin particles.
    /// The frame lets it set itself up before the test reads which label it shows.
    /// </summary>
    static PopupItemCharacter CharacterItem()
    {
        var g = new GameObject();
        var ic = g.AddComponent<PopupItemCharacter>();
        ic.rewardPivot = Kid(g).AddComponent<RectTransform>();
        ic.characterPivot = Kid(g); ic.coinsAmountPivot = Kid(g); ic.newHeroLabel = Kid(g);
        ic.characterPivotTransform = ic.characterPivot.transform;
        ic.rectTransform = g.AddComponent<RectTransform>();
        var pp = ic.particles = g.AddComponent<PopupParticles>();
        pp.rectTransform = ic.rectTransform; pp.coins = Kid(g).AddComponent<ParticleSystem>(); pp.sparks = Kid(g).AddComponent<ParticleSystem>();
        var cr = g.AddComponent<PopupCoinsReward>();
        cr.coinsToReward = 100; cr.popupParticles = pp; cr.shouldEmitCoinsParticles = true; cr.rectTransform = pp.rectTransform;
        ic.onCoinsReward.AddListener(cr.RewardCoins);
        Engine.Frame();
        return ic;
    }

    [Fact]
    public void CharacterItemGivesNextLockedOrCoins()
    {
        var store = Make<Storage>();
        foreach (var u in new[] { ChickenClassic, ChickenPale })
        {
            var k = Engine.MakePrefab(Make<CharactersStoreKit>()); k.uniqCharacter = u; store.kits.Add(k);
        }
        CharacterSerializableData.Save(new CharacterSerializableData { _isPurchased = true }, F(ChickenClassic));
        var coins = Make<CoinsStorage>();

        // Only ChickenClassic is owned, so the first item offers a new hero. Rewarding puts the
        // ChickenPale kit under the character pivot, saves it as purchased and emits 30 sparks
        // without giving coins.
        var a = CharacterItem();
        Assert.True(a.newHeroLabel.activeSelf && !a.coinsAmountPivot.activeSelf);
        a.OnReward();
        Assert.Equal(ChickenPale, a.characterPivotTransform.GetComponentInChildren<CharactersStoreKit>().uniqCharacter);
        Assert.True(CharacterSerializableData.Load(F(ChickenPale))._isPurchased);
        Assert.Equal((30, 0), (a.particles.sparks.emitted, coins.GetCoins()));

        // Both kits are now owned, so the item falls back to coins: 100 are added and saved, with
        // 30 coin particles.
        var b = CharacterItem();
        Assert.True(!b.newHeroLabel.activeSelf && b.coinsAmountPivot.activeSelf);
        b.OnReward();
        Assert.Equal((100, 100, 30), (coins.GetCoins(), Saved(), b.particles.coins.emitted));
    }

    [Fact]
    public void TestShowsChosenDayWithoutSaving()
    {
        // The Test component previews day 1 on an existing popup: day 0 complete, day 1 rewarding
        // and a 4:59 timer. It writes no reward save file.
        var t = Make<EverydayReward.Test>();
        var p = t.popup = Obj.Instantiate(RewardPopup()).GetComponent<Popup>();
        t.day = 1;
        Engine.Frame();
        Assert.True(p.items[0].statusComplete.activeSelf && p.items[1].statusRewarding.activeSelf);
        Assert.Equal("0 : 4 : 59", p.timerLabel.text);
        Assert.False(File.Exists(dataPath + "/er"));
    }

    /// <summary>
    /// Sets up the title scene: music, a Modules holder with the reward client and an arcade nav
    /// menu prefab, and the TitleScenario that uses them.
    /// </summary>
    static Music Title()
    {
        Make<AudioController>();
        var m = Make<Music>();
        m.audioSource = m.gameObject.AddComponent<AudioSource>(); m.titleMusic = new AudioClip();
        var mod = Make<Modules>();
        mod.everydayRewardPrefab = Engine.MakePrefab(RewardClient());
        (mod.arcadeNavMenuPrefab = Engine.MakePrefab(Pre())).AddComponent<NavigationPopup>();
        Make<TitleScenario>();
        return m;
    }

    [Fact]
    public void TitleMusicThenMenuHalfSecondAfterCancelOrThreeTenthsAfterClose()
    {
        var m = Title();
        // With no save the reward is skipped; title music plays, and the nav menu appears between
        // 0.48 and 0.54 seconds.
        Engine.Run(0.48f);
        Assert.True(m.audioSource.isPlaying && m.audioSource.clip == m.titleMusic);
        Assert.False(Nav);
        Engine.Run(0.06f);
        Assert.True(Nav);

        // With a due reward the popup shows after about a second. After it closes and fades out,
        // the menu follows 0.28 to 0.32 seconds later.
        Engine.Reset(); Due(0); Title();
        Engine.Run(1.1f);
        var p = Found<Popup>();
        p.OnClose();
        p.gameObject.SendMessage("OnFadedOut");
        Engine.Run(0.28f);
        Assert.False(Nav);
        Engine.Run(0.04f);
        Assert.True(Nav);
    }

    /// <summary>
    /// Template prefabs built by Services and read by Challenge; hud is rebuilt by Level for each
    /// scene.
    /// </summary>
    GameObject labelPrefab, popupPrefab, itemPrefab;
    GameplayHUDCanvas hud;

    /// <summary>
    /// Builds the label, popup and collectable item templates, then calls Level for the per-scene
    /// pieces. The item needs a BoxCollider because Touch hands that collider to the hero's trigger
    /// handler.
    /// </summary>
    void Services()
    {
        Make<AudioController>();
        var l = Pre();
        var ui = l.AddComponent<EverydayCollectingChallengeUI>();
        ui.animatorComponent = l.AddComponent<Animator>(); ui.label = l.AddComponent<Text>(); ui.iconTransform = l.transform;
        labelPrefab = Engine.MakePrefab(l);

        var g = Pre();
        var pp = g.AddComponent<EverydayCollectingChallengePopup>();
        pp.animatorComponent = g.AddComponent<Animator>();
        var s = pp.coinsSpawner = g.AddComponent<CanvasTravelingObjectSpawner>();
        s.startPoint = g.transform; s.endPoint = Kid(g).transform; s.coinPrefab = Engine.MakePrefab(Pre());
        s.endPoint.localPosition = new Vector3(15, 0, 0);
        pp.coinsLabel = Kid(g).AddComponent<Text>(); pp.timerLabel = Kid(g).AddComponent<Text>();
        pp.rewardParticles = g.AddComponent<ParticleSystem>();
        popupPrefab = Engine.MakePrefab(g);

        var ig = Pre();
        ig.AddComponent<BoxCollider>();
        var it = ig.AddComponent<EverydayCollectableItem>();
        it.objectPivot = ig.transform;
        it.fragmentsPrefab = Engine.MakePrefab(Pre("frag")); it.travelingObject = Engine.MakePrefab(Pre());
        itemPrefab = Engine.MakePrefab(ig);
        Level();
    }

    /// <summary>
    /// Per-level objects: the gameplay data, a HUD whose left top point sits at x = 1.5 and holds
    /// the challenge label, and the particles that items emit when collected.
    /// </summary>
    void Level()
    {
        Make<GameplayData>();
        hud = Make<GameplayHUDCanvas>();
        hud.leftTopPoint = Kid(hud.gameObject).transform;
        hud.leftTopPoint.position = new Vector3(1.5f, 0, 0);
        hud.travelingObjectSpawner = hud.gameObject.AddComponent<CanvasTravelingObjectSpawner>();
        var pa = Make<Particles>(); pa.collectingItemParticles = pa.gameObject.AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// The prefabs are assigned while the object is inactive, so they are in place when
    /// SetActive(true) wakes it. The returned component may already be destroyed when no challenge
    /// is due.
    /// </summary>
    CollectingChallenge Challenge()
    {
        var g = Pre();
        var c = g.AddComponent<CollectingChallenge>();
        c.UIlabelPrefab = labelPrefab; c.popupPrefab = popupPrefab;
        g.SetActive(true);
        return c;
    }

    /// <summary>
    /// Spawns a fresh hero and delivers the item's collider as a trigger entry, as a physics
    /// contact would.
    /// </summary>
    void Touch(EverydayCollectableItem _item) => Make<PlayableCharacter>().gameObject.SendMessage("OnTriggerEnter", _item.GetComponent<Collider>());

    [Fact]
    public void ChallengeOpensFirstRunAndTwelveHoursAfterCompletion()
    {
        // A first run opens the challenge at once, shows 0/5 on the HUD and creates the patterns
        // conditions.
        Services();
        var a = Challenge();
        Assert.True(CollectingChallenge.instance == a);
        Assert.Equal("0/5", hud.leftTopPoint.GetComponentInChildren<Text>().text);
        Assert.True(CollectingPatternsConditions.instance != null);

        // Twelve hours after completion is the threshold: at 11.9 hours it stays closed with no
        // label, and at 12.1 hours it opens.
        foreach (var (hours, open) in new[] { (-11.9, false), (-12.1, true) })
        {
            Ecc(hours); Engine.Reset(); Services();
            var c = Challenge();
            Assert.Equal(open, CollectingChallenge.instance == c && c != null);
            Assert.Equal(open ? 1 : 0, hud.leftTopPoint.childCount);
        }

        // A Tester object in the scene keeps the challenge closed even though it is due.
        Ecc(-13); Engine.Reset(); Services();
        Make<Tester>();
        Challenge();
        Assert.False(Open);
    }

    [Fact]
    public void LevelLoadsMakeLabelAndRulesHeroCollectsItem()
    {
        // The challenge survives loading a level. A second Challenge call leaves the first as the
        // instance and only adds a new label to the new HUD.
        Services();
        var ch = Challenge();
        SceneManager.LoadScene("level");
        Level();
        Challenge();
        Assert.True(CollectingChallenge.instance == ch);
        Assert.Equal(1, hud.leftTopPoint.childCount);

        var segs = new[] { Make<Pattern>(), Make<Pattern>() };
        // Each pattern with the collecting behaviour spawns one item on Reinitialize.
        foreach (var s in segs) { s.gameObject.AddComponent<EverydayCollectingPatternBehaviour>().prefabOfCollectingItem = itemPrefab; s.Reinitialize(); }
        Engine.Frame();
        var items = Items;
        Assert.Equal(2, items.Length);
        // Collecting destroys the item, emits 20 particles and leaves one fragments clone. The
        // label moves from 0/5 to 1/5, with an add trigger, only after about a second.
        Touch(items[0]);
        Engine.Frame();
        Assert.Empty(Items);
        Assert.Equal((1, 20), (ch.ItemsCollected, Particles.instance.collectingItemParticles.emitted));
        Assert.Single(Obj.FindObjectsOfType<Transform>(), t => t.name == "frag(Clone)");
        var ui = EverydayCollectingChallengeUI.instance;
        Assert.Equal("0/5", ui.label.text);
        Engine.Run(1.1f);
        Assert.Equal("1/5", ui.label.text);
        Assert.Contains("add", ui.animatorComponent.triggers);

        // Reinitializing a pattern again spawns no item. With the instance cleared, another
        // reinitialization leaves the conditions count at 4.
        segs[0].Reinitialize();
        Engine.Frame();
        Assert.Empty(Items);
        CollectingChallenge.instance = null;
        segs[1].Reinitialize();
        Assert.Equal(4, CollectingPatternsConditions.instance.count);
    }

    [Fact]
    public void FiveItemsAtMostThenPopupRewardsAndCloses()
    {
        var coins = Make<CoinsStorage>(); coins.AddCoins(30);
        Services();
        var ch = Challenge();
        // Six touches count only five items.
        for (int i = 0; i < 6; i++) Touch(Obj.Instantiate(itemPrefab).GetComponent<EverydayCollectableItem>());
        Engine.Run(1.1f);
        Assert.Equal(5, ch.ItemsCollected);

        // Loading a level after completion shows the reward popup instead of a label and closes
        // the challenge.
        SceneManager.LoadScene("level");
        Level();
        Challenge();
        Assert.Equal(0, hud.leftTopPoint.childCount);
        var p = Found<EverydayCollectingChallengePopup>();
        int closed = 0; p.OnDestroyed = () => closed++;
        Engine.Frame();
        Assert.False(Open);
        // The timer starts from the 12-hour cooldown. The label still shows the 30 coins held
        // before the reward while storage already has 230, so the 200 reward is added and saved
        // before any button is pressed.
        Assert.StartsWith("11 : 59 : 5", p.timerLabel.text);
        Assert.Equal("30", p.coinsLabel.text);
        Assert.Equal((230, 230), (coins.GetCoins(), Saved()));
        // The reward button emits 20 particles, and the label counts up to 230 within 0.4 seconds.
        p.OnReward();
        Assert.Equal(20, p.rewardParticles.emitted);
        Engine.Run(0.4f);
        Assert.Equal("230", p.coinsLabel.text);

        // A double close fires hide once. OnDestroyed fires once after the fade-out and a frame,
        // and a new challenge stays closed during the cooldown.
        p.OnCloseButton(); p.OnCloseButton();
        Assert.Equal(new[] { "hide" }, p.animatorComponent.triggers);
        p.gameObject.SendMessage("OnFadedOut");
        Engine.Frame();
        Assert.True(closed == 1 && p == null);
        Challenge();
        Assert.False(Open);
    }
}
