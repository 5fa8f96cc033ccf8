/*
 * Exercises the gambling machine, the scene-surviving message and character list singletons, and
 * the Facebook holder with its debug canvas. GamblingTests.Build wires coins and eggs storage,
 * audio, the machine, its animation and a present template with one model prefab per character.
 * The tests then drive a play by sending by hand the animation-event messages OnPresentDroped,
 * OnPresentReachedCamera and OnGiftShowed. Fixed Random seeds make the won character and the punch
 * refunds repeatable. FacebookTests resets shared static login state in its constructor and builds
 * each holder inactive, so listeners and the init flag are set before it wakes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Characters;
using Facebook.Unity;
using Facebook.Unity.Example;
using Gambling;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class GamblingTests : World
{
    /// <summary>
    /// Set by Build and read by the tests; cool is the clip registered as GamblingCoolPresent and
    /// is compared by reference.
    /// </summary>
    GambleMaster master;
    GamblingMachine machine;
    GamblingAnimation anim;
    TextMesh eggsLabel;
    RectTransform icon;
    AudioSource sfx;
    readonly AudioClip cool = new AudioClip();

    static UniqueCharacter[] All => (UniqueCharacter[])Enum.GetValues(typeof(UniqueCharacter));
    static Transform Kid(string n, Transform p) { var t = new GameObject(n).transform; t.SetParent(p, false); return t; }
    static List<string> Trig(Animator a) => a.triggers;
    /// <summary>
    /// Reloads storage first, so the result is what was saved rather than the in-memory count.
    /// </summary>
    static int SavedCoins() { CoinsStorage.instance.Load(); return CoinsStorage.instance.GetCoins(); }
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Creates every object and reference first, then runs one frame so the components wake with
    /// everything set.
    /// </summary>
    void Build(int coins, int eggs)
    {
        var el = Make<EggsUILabel>("eggs label");
        eggsLabel = el.label = el.gameObject.AddComponent<TextMesh>();
        Make<CoinsStorage>().SetCoins(coins);
        Make<EggsStorage>().SetEggs(eggs);
        var audio = Make<AudioController>("audio");
        sfx = audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        audio.sounds = new[] { new Sound { name = "GamblingCoolPresent", clips = new[] { cool } } };
        Make<TransitionController>();
        Make<GamblingModule>();

        machine = Make<GamblingMachine>("machine");
        machine.animatorComponent = machine.gameObject.AddComponent<Animator>();
        machine.presentPivot = Kid("pivot", machine.transform);

        anim = Make<GamblingAnimation>("anim");
        anim.animatorComponent = anim.gameObject.AddComponent<Animator>();
        anim.particles = anim.gameObject.AddComponent<ParticleSystem>();
        anim.punchHelper = new GameObject("hint");
        anim.coinSpawnPoint = anim.transform;
        var coin = new GameObject("coin");
        coin.SetActive(false);
        coin.AddComponent<RefundCoinLauncher>().rigidbodyComponent = coin.AddComponent<Rigidbody>();
        anim.prefabOfRefundedCoin = Engine.MakePrefab(coin);

        var p = new GameObject("present");
        p.SetActive(false);
        var gp = p.AddComponent<GamblePresent>();
        gp.animatorComponent = p.AddComponent<Animator>();
        gp.graphicsNewCharacter = Kid("new", p.transform).gameObject;
        gp.graphicsDuplicate = Kid("dup", p.transform).gameObject;
        gp.pivotForPresent = Kid("model", p.transform);
        gp.eggSpawningPoint = p.transform;
        // Fills the present's per-character prefab fields by reflection. The field name is
        // "character" plus the enum name without its first seven letters, so ChickenCop maps to
        // characterCop. Each prefab is named after its character, which lets tests find the won
        // model by name.
        foreach (var c in All)
            typeof(GamblePresent).GetField("character" + c.ToString().Substring(7)).SetValue(gp, Engine.MakePrefab(new GameObject(c.ToString())));

        master = Make<GambleMaster>("master");
        master.prefabOfPresent = Engine.MakePrefab(p);
        master.labelOfCoins = Make<Text>("coins");
        var al = master.eggsAlignment = Make<AlignWithTextCanvasTwoPoint>("align");
        al.text = master.labelOfCoins;
        al.textPoint = new GameObject().AddComponent<RectTransform>();
        al.iconPoint = icon = new GameObject().AddComponent<RectTransform>();
        al.characterWidth = 10;
        var sp = master.eggsSpawner = Make<CanvasTravelingObjectSpawner>("spawner");
        sp.endPoint = sp.transform;
        sp.coinPrefab = Engine.MakePrefab(new GameObject("egg"));
        Engine.Frame();
    }

    [Fact]
    public void PlayWinsNewCharacterThroughAnimationEventsThenBackRestartsAndLeaves()
    {
        // Seed 3 fixes which character the play wins.
        Random.InitState(3);
        Build(150, 7);
        Assert.Equal("150", master.labelOfCoins.text);
        Assert.Equal("7", eggsLabel.text);
        // The three characters of "150" at a character width of 10 place the eggs icon at x = 30.
        Assert.Equal(30, icon.anchoredPosition.x);

        // Play costs 100 coins (150 to 50), saves the won character as purchased before any
        // animation, and puts a present holding that character's model under the machine pivot.
        master.OnPlayButton();
        var won = GambleMessage.instance.lastWinnedCharacter;
        Assert.True(CharacterSerializableData.Load(Files.GetFilenameByConcreteResultType(won))._isPurchased);
        Assert.Equal(50, SavedCoins());
        Assert.Equal("50", master.labelOfCoins.text);
        var present = machine.presentPivot.GetChild(0).GetComponent<GamblePresent>();
        Assert.Equal(won + "(Clone)", present.pivotForPresent.GetChild(0).name);
        Assert.Equal(new[] { "action" }, Trig(machine.animatorComponent));
        Assert.Equal(new[] { "playHide", "backHide" }, Trig(anim.animatorComponent));

        // Back is ignored while the play animation runs: no scene load and no new trigger.
        master.OnBackButton();
        Assert.Equal("", Scene);
        Assert.Equal(2, Trig(anim.animatorComponent).Count);

        // Each animation event starts the next step after a short delay: about 0.5 s to
        // presentFlight and fadeIn, then about 0.3 s to presentOpen.
        master.SendMessage("OnPresentDroped");
        Engine.Run(0.52f);
        Assert.Equal(new[] { "action", "presentFlight" }, Trig(machine.animatorComponent));
        Assert.Equal("fadeIn", Trig(anim.animatorComponent).Last());
        master.SendMessage("OnPresentReachedCamera");
        Engine.Run(0.32f);
        Assert.Equal("presentOpen", Trig(machine.animatorComponent).Last());
        // Opening detaches the present, starts its turning and plays the cool sound. Half a second
        // later a new character shows 30 particles, its new-character graphic and no punch hint.
        Assert.Null(present.transform.parent);
        Assert.Equal(new[] { "turning" }, Trig(present.animatorComponent));
        Assert.Same(cool, sfx.clip);
        Engine.Run(0.5f);
        Assert.Equal(30, anim.particles.emitted);
        Assert.True(present.graphicsNewCharacter.activeSelf);
        Assert.False(present.graphicsDuplicate.activeSelf);
        Assert.False(anim.punchHelper.activeSelf);

        // After the gift shows, the first Back resets the machine to idle, destroys the present
        // and shows the play popup again. Only a second Back leaves for the characters store.
        master.SendMessage("OnGiftShowed");
        Assert.Equal("backShow", Trig(anim.animatorComponent).Last());
        master.OnBackButton();
        Engine.Frame();
        Assert.Equal("idle", Trig(machine.animatorComponent).Last());
        Assert.True(present == null);
        Assert.Equal(new[] { "fadeOut", "playPopup" }, Trig(anim.animatorComponent).TakeLast(2));
        Assert.Equal("", Scene);
        master.OnBackButton();
        Assert.Equal("CharactersStore", Scene);
    }

    [Fact]
    public void PlayWithTooFewCoinsBlinksTheLabelAndOpensTheCoinsStore()
    {
        // 99 is one short of the 100-coin price. The coins label blinks off and back within about
        // 0.52 s, no play starts, and by about 0.62 s the coins store opens with the Gamble entry
        // and the coins untouched.
        Build(99, 0);
        master.OnPlayButton();
        Assert.False(master.labelOfCoins.gameObject.activeSelf);
        Engine.Run(0.52f);
        Assert.True(master.labelOfCoins.gameObject.activeSelf);
        Assert.Equal("", Scene);
        Assert.Empty(Trig(machine.animatorComponent));
        Engine.Run(0.1f);
        Assert.Equal("CoinsStore", Scene);
        Assert.Equal(CoinsStoreEntry.Gamble, CoinsStoreMessage.instance.entry);
        Assert.Equal(99, CoinsStorage.instance.GetCoins());
        Assert.True(GambleMessage.instance == null);
    }

    [Fact]
    public void DuplicateGivesEggsAndRefundsFifteenCoinsByPunching()
    {
        // With every character owned the play gives a duplicate, so no GambleMessage is made.
        foreach (var c in All)
            CharacterSerializableData.Save(new CharacterSerializableData { _isPurchased = true }, Files.GetFilenameByConcreteResultType(c));
        Random.InitState(5);
        Build(200, 0);
        master.OnPlayButton();
        Assert.True(GambleMessage.instance == null);
        var present = machine.presentPivot.GetChild(0).GetComponent<GamblePresent>();
        master.SendMessage("OnPresentReachedCamera");
        // A duplicate shows its own graphic and the punch hint, with no particles or sound, and
        // adds 10 saved eggs.
        Engine.Run(1.3f);
        Assert.True(present.graphicsDuplicate.activeSelf);
        Assert.False(present.graphicsNewCharacter.activeSelf);
        Assert.True(anim.punchHelper.activeSelf);
        Assert.Equal(0, anim.particles.emitted);
        Assert.Null(sfx.clip);
        Assert.Equal("10", eggsLabel.text);
        EggsStorage.instance.Load();
        Assert.Equal(10, EggsStorage.instance.GetEggs());

        // This punch leaves 100 coins. With punching disallowed, a punch neither pays nor triggers
        // punched.
        master.OnPunch();
        Assert.Equal(100, SavedCoins());
        master.SendMessage("OnGiftShowed");
        master.OnBackButton();
        machine.isPunchAllowed = false;
        master.OnPunch();
        Assert.Equal(100, SavedCoins());
        Assert.DoesNotContain("punched", Trig(machine.animatorComponent));
        machine.isPunchAllowed = true;

        // Over 80 punches the gaps between coin changes are recorded: 15 one-coin refunds, the
        // first on the very first punch and the rest every 2 to 4 punches in a varying pattern.
        // That makes 100 + 15 = 115, and the hint hides after the last refund.
        var gaps = new List<int>();
        for (int i = 0, since = 0, last = 100; i < 80; i++)
        {
            master.OnPunch();
            since++;
            if (SavedCoins() != last) { gaps.Add(since); since = 0; last = SavedCoins(); }
        }
        Assert.False(anim.punchHelper.activeSelf);
        Assert.Equal(15, gaps.Count);
        Assert.Equal(1, gaps[0]);
        Assert.All(gaps.Skip(1), g => Assert.InRange(g, 2, 4));
        Assert.True(gaps.Skip(1).Distinct().Count() > 1);
        Assert.Equal(115, SavedCoins());
        Assert.Equal("115", master.labelOfCoins.text);
        Engine.Frame();
        // Each refund leaves a coin object; starting the next play clears the list and destroys
        // them.
        var coins = anim.refundedCoins.ToList();
        Assert.Equal(15, coins.Count);

        master.OnPlayButton();
        master.SendMessage("OnPresentReachedCamera");
        Engine.Frame();
        Assert.Empty(anim.refundedCoins);
        Assert.All(coins, c => Assert.True(c == null));
    }

    [Fact]
    public void GainCoinsLabelCountsUpByStepsAndStopsAtTheTotal()
    {
        // From 40 with +25 in steps of 10, the label shows 50 at once and 60 after 0.1 s, then
        // stops at 65 rather than overshooting to 70.
        Build(40, 0);
        master.GainCoinsLabel(25, 10);
        Assert.Equal("50", master.labelOfCoins.text);
        Engine.Run(0.1f);
        Assert.Equal("60", master.labelOfCoins.text);
        Engine.Run(0.1f);
        Assert.Equal("65", master.labelOfCoins.text);
        Engine.Run(0.5f);
        Assert.Equal("65", master.labelOfCoins.text);
    }

    [Fact]
    public void GambleMessageSurvivesLoadsAndASecondIsLost()
    {
        // The first message persists across a scene load and a second Create is discarded, so the
        // first won character stays.
        GambleMessage.Create(UniqueCharacter.ChickenUfo);
        SceneManager.LoadScene("CharactersStore");
        GambleMessage.Create(UniqueCharacter.ChickenCop);
        Assert.Same(GambleMessage.instance, Assert.Single(UnityEngine.Object.FindObjectsOfType<GambleMessage>()));
        Assert.Equal(UniqueCharacter.ChickenUfo, GambleMessage.instance.lastWinnedCharacter);
    }

    [Fact]
    public void CharactersListIsOneListWithLookupAndClear()
    {
        // A second list is destroyed at once. The first survives a scene load, finds items by
        // type, and returns null for unknown types and after clearing.
        var list = Make<CharactersList>("list");
        var cop = new CharacterItem { concreteResultType = UniqueCharacter.ChickenCop };
        list.listOfCharacters.Add(cop);
        Assert.True(Make<CharactersList>("copy") == null);
        SceneManager.LoadScene("Other");
        Assert.Same(list, CharactersList.instance);
        Assert.Same(cop, list.GetCharacterItemByConcreteType(UniqueCharacter.ChickenCop));
        Assert.Null(list.GetCharacterItemByConcreteType(UniqueCharacter.ChickenUfo));
        list.ClearListOfCharacters();
        Assert.Null(list.GetCharacterItemByConcreteType(UniqueCharacter.ChickenCop));
    }
}

public class FacebookTests : World
{
    /// <summary>
    /// Names of the holder's events in the order they were raised.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// Static state outlives each test, so it is reset here; logins succeed unless a test changes
    /// the answer.
    /// </summary>
    public FacebookTests()
    {
        FB.IsInitialized = FB.IsLoggedIn = false;
        FB.activations = 0;
        FB.nextLoginAnswer = LoginAnswer.Success;
    }

    /// <summary>
    /// The holder is created inactive so its init flag and listeners exist before it wakes. The
    /// optional debug canvas is hooked to the init, login and failure events.
    /// </summary>
    FacebookHolder Holder(bool init, FbCanvasDebug c = null)
    {
        var go = new GameObject("fb");
        go.SetActive(false);
        var h = go.AddComponent<FacebookHolder>();
        h.shouldFacebookInitOnAwake = ScriptableObject.CreateInstance<BoolParameter>();
        h.shouldFacebookInitOnAwake.value = init;
        h.eventOnInitComplete.AddListener(() => log.Add("init"));
        h.eventOnLoggedIn.AddListener(() => log.Add("in"));
        h.eventOnLoggingFailed.AddListener(() => log.Add("failed"));
        h.eventOnLogout.AddListener(() => log.Add("out"));
        if (c)
        {
            h.eventOnInitComplete.AddListener(c.ShowLoginButton);
            h.eventOnInitComplete.AddListener(() => c.ShowInitComplete(true));
            h.eventOnLoggedIn.AddListener(c.ShowLogoutButton);
            h.eventOnLoggedIn.AddListener(() => c.ShowLoggedIn(true));
            h.eventOnLoggingFailed.AddListener(() => c.ShowLogFailed(true));
        }
        go.SetActive(true);
        return h;
    }

    static GameObject Off(string n) { var g = new GameObject(n); g.SetActive(false); return g; }

    [Fact]
    public void HolderInitializesOnAwakeAndOnResumeAndStaysSingle()
    {
        // Without the init flag nothing is logged or initialized.
        UnityEngine.Object.DestroyImmediate(Holder(false).gameObject);
        Assert.Empty(log);
        Assert.False(FB.IsInitialized);

        var h = Holder(true);
        Assert.True(FB.IsInitialized);
        Assert.Equal(new[] { "init" }, log);
        Assert.Equal(1, FB.activations);
        // A second holder is destroyed after a frame, leaving the first as Instance and raising no
        // second init.
        var second = Holder(true);
        Engine.Frame();
        Assert.True(second == null);
        Assert.Same(h, FacebookHolder.Instance);
        Assert.Single(log);

        // Pausing does nothing. Resuming reinitializes and, while logged in, also raises the
        // logged-in event, counting a second activation.
        FB.IsLoggedIn = true;
        h.SendMessage("OnApplicationPause", true);
        Assert.Single(log);
        h.SendMessage("OnApplicationPause", false);
        Assert.Equal(new[] { "init", "init", "in" }, log);
        Assert.Equal(2, FB.activations);
    }

    [Fact]
    public void LoginAnswersRaiseTheirEventsAndLogoutSignsOut()
    {
        // A cancelled login raises nothing, and neither does the private result handler when given
        // null.
        var h = Holder(false);
        FB.nextLoginAnswer = LoginAnswer.Cancel;
        h.FBLogin();
        typeof(FacebookHolder).GetMethod("HandleResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(h, new object[] { null });
        Assert.Empty(log);
        // An error raises failed and keeps the user logged out; a success then raises in, and
        // logout raises out.
        FB.nextLoginAnswer = LoginAnswer.Error;
        h.FBLogin();
        Assert.Equal(new[] { "failed" }, log);
        Assert.False(FB.IsLoggedIn);
        h.FBLogin();
        Assert.Equal(new[] { "failed", "in" }, log);
        Assert.True(FB.IsLoggedIn);
        h.FBLogout();
        Assert.Equal("out", log.Last());
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void CanvasDebugShowsButtonsAndTextsFromTheEvents()
    {
        // The debug objects start inactive. Init shows the login button and init text, a failed
        // login shows the failure text, and a successful one shows the logout button and logged-in
        // text.
        var c = Make<FbCanvasDebug>("canvas");
        c.loginButton = Off("login");
        c.logoutButton = Off("logout");
        c.initCompleteText = Off("init").AddComponent<Text>();
        c.loggedinText = Off("in").AddComponent<Text>();
        c.logfailedText = Off("failed").AddComponent<Text>();
        var h = Holder(true, c);
        Assert.True(c.loginButton.activeSelf);
        Assert.True(c.initCompleteText.gameObject.activeSelf);
        Assert.False(c.logoutButton.activeSelf);
        Assert.False(c.loggedinText.gameObject.activeSelf);
        FB.nextLoginAnswer = LoginAnswer.Error;
        h.FBLogin();
        Assert.True(c.logfailedText.gameObject.activeSelf);
        Assert.False(c.loggedinText.gameObject.activeSelf);
        h.FBLogin();
        Assert.True(c.logoutButton.activeSelf);
        Assert.True(c.loggedinText.gameObject.activeSelf);
    }
}
