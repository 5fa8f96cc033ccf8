/*
 * Tests for the game's saved counters, the labels that show them, the gameplay HUD, a scene switch
 * and the two debrief popups. Each test starts in a fresh World with its own empty data folder. It
 * builds components with Make or Wired and moves time forward with Engine.Frame or Engine.Run.
 * Values that should persist are checked by destroying a component, making a new one and reading
 * the value again. The tests cannot run in parallel because the game's singletons are static.
 */
using System;
using System.IO;
using CylaLin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SavedDataServicesTests : World
{
    /// <summary>
    /// The object stays inactive while _wire assigns fields, so the component's Awake and OnEnable
    /// first run on SetActive(true) and already see those fields.
    /// </summary>
    static T Wired<T>(Action<T> _wire) where T : Component
    {
        var go = new GameObject("wired");
        go.SetActive(false);
        var c = go.AddComponent<T>();
        _wire(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// DestroyImmediate removes the old instance at once, so the new component is the only one and
    /// has to read its value back from the data folder.
    /// </summary>
    static T Reloaded<T>(T _old) where T : Component
    {
        UnityEngine.Object.DestroyImmediate(_old.gameObject);
        return Make<T>();
    }

    /// <summary>
    /// Inactive, so the component on the template does not start running.
    /// </summary>
    static GameObject Prefab<T>() where T : Component
    {
        var go = new GameObject("prefab");
        go.SetActive(false);
        go.AddComponent<T>();
        return Engine.MakePrefab(go);
    }

    /// <summary>
    /// Name of the first endless level's file, which both the tests and GameplayData read.
    /// </summary>
    static string EndlessFile => LevelsSequence.GetEndlessLevelsSequence()[0].filename;

    [Fact]
    public void EggsSurviveReloadAndLabelFollows()
    {
        var eggs = Make<EggsStorage>();
        // Unity's == is true for destroyed objects, so this expects a second storage to remove
        // itself.
        Assert.True(Make<EggsStorage>() == null);
        eggs.AddEggs(4);
        // 4 then -10 reads back as 0, not -6, so the count is expected to stop at zero.
        eggs.AddEggs(-10);
        Assert.Equal(0, eggs.GetEggs());
        eggs.AddEggs(9);
        // Adding 9 alone is not kept across a reload (0 afterwards), while spending is: 9 - 2 = 7
        // survives.
        eggs = Reloaded(eggs);
        Assert.Equal(0, eggs.GetEggs());
        eggs.AddEggs(9);
        eggs.SpendEggs(2);
        eggs = Reloaded(eggs);
        Assert.Equal(7, eggs.GetEggs());

        // The label is wired before its startup, so its first text "7" comes straight from the
        // storage.
        var label = Wired<EggsUILabel>(l => l.label = new GameObject().AddComponent<TextMesh>());
        Assert.Equal("7", label.label.text);
        eggs.AddEggs(3);
        // The label is not expected to follow the storage by itself, so UpdateLabel is called
        // explicitly to show 7 + 3 = 10.
        label.UpdateLabel();
        Assert.Equal("10", label.label.text);
    }

    [Fact]
    public void CoinsSurviveReloadOnlyWhenSpentOrSaved()
    {
        var coins = Make<CoinsStorage>();
        Assert.True(Make<CoinsStorage>() == null);
        coins.AddCoins(5);
        coins.AddCoins(-8);
        Assert.Equal(0, coins.GetCoins());
        coins.AddCoins(20);
        coins = Reloaded(coins);
        Assert.Equal(0, coins.GetCoins());
        coins.AddCoins(20);
        coins.SpendCoins(6);
        coins = Reloaded(coins);
        Assert.Equal(14, coins.GetCoins());
        coins.AddCoins(1);
        // An explicit Save keeps an unspent addition: 14 + 1 = 15 after the reload.
        coins.Save();
        Assert.Equal(15, Reloaded(coins).GetCoins());
    }

    [Fact]
    public void SessionDataLoadsEndlessHighscore()
    {
        // The mode and level summary are set before GameplayData exists, and the frame lets its
        // Start see them.
        Make<GameModeMessage>().currentGameMode = GameMode.Endless;
        LevelSummaryMessage.GenerateLevelSummaryMessage(LevelsSequence.GetEndlessLevelsSequence()[0]);
        var data = Make<GameplayData>();
        Engine.Frame();
        data.SetScore(12);
        // In endless mode ResetValues clears the score, and the first load is expected to create
        // an unlocked file with highscore "0".
        data.ResetValues();
        Assert.Equal(0, data.GetScore());
        Assert.Equal("0", data.GetHighScoreAsString());
        var saved = EndlessLevelSerializableData.Load(EndlessFile);
        Assert.True(saved.isUnlocked);
        Assert.Equal("0", saved.highscore);

        // The file keeps the highscore as text. "250" written here reads back as the number 250.
        saved.highscore = "250";
        EndlessLevelSerializableData.Save(saved, EndlessFile);
        data.ResetValues();
        Assert.Equal(250, data.GetHighScore());

        // Outside endless mode, ResetValues is expected to keep the highscore and coins set in
        // memory rather than read the endless file.
        GameModeMessage.instance.currentGameMode = GameMode.Passable;
        data.SetHighScore(7);
        data.SetCoins(40);
        data.ResetValues();
        Assert.Equal(7, data.GetHighScore());
        Assert.Equal(40, data.GetCoins());

        // Before any use, the span is at least 59 minutes. Right after SetSlomoLastUseTime, it is
        // under one minute.
        Assert.True(data.GetSlomoTimeSpan() >= TimeSpan.FromMinutes(59));
        data.SetSlomoLastUseTime();
        Assert.True(data.GetSlomoTimeSpan() < TimeSpan.FromMinutes(1));
    }

    /// <summary>
    /// A null _highscore writes no file. The frame lets the label's Start run, after which it may
    /// already have removed itself.
    /// </summary>
    TitleHighscoreLabel Title(string _highscore)
    {
        if (_highscore != null)
            EndlessLevelSerializableData.Save(new EndlessLevelSerializableData { highscore = _highscore }, EndlessFile);
        var label = Wired<TitleHighscoreLabel>(l =>
        {
            l.digitLabel = new GameObject().AddComponent<Text>();
            l.animatorComponent = l.gameObject.AddComponent<Animator>();
        });
        Engine.Frame();
        return label;
    }

    [Fact]
    public void TitleHighscoreShowsSavedOrRemovesItself()
    {
        // A missing file and a highscore of "0" are both expected to make the label destroy
        // itself.
        Assert.True(Title(null) == null);
        Assert.True(Title("0") == null);
        var label = Title("120");
        Assert.Equal("120", label.digitLabel.text);
        label.HideTitleHighscore();
        Assert.Equal(new[] { "hide" }, label.animatorComponent.triggers);
        // The test advances one frame before expecting the label to be gone.
        label.OnFadedOut();
        Engine.Frame();
        Assert.True(label == null);
    }

    [Fact]
    public void SerializerKeepsPrivateFieldsAndReadsBadFilesAsNull()
    {
        // The data folder is new, so no levels count as finished yet.
        var stats = PlayerStatistics.GetData();
        Assert.Equal(0, stats.GetLevelsFinishedCount());
        stats.SetLevelsFinishedCount(5);
        stats.IsPlayerNotifiedAboutArcadeMode(true);
        PlayerStatistics.Save(stats);
        stats = PlayerStatistics.GetData();
        Assert.Equal(5, stats.GetLevelsFinishedCount());
        Assert.True(stats.IsFinishedLevelsEnoughtForArcadeMode());
        Assert.True(stats.IsPlayerNotifiedAboutArcadeMode());

        // A missing file and a malformed one must both give null instead of throwing.
        string path = Path.Combine(dataPath, "bad");
        Assert.Null(Serializer.Deserialize<StatisticsSerializableData>(path));
        File.WriteAllText(path, "<not a record");
        Assert.Null(Serializer.Deserialize<StatisticsSerializableData>(path));
    }

    /// <summary>
    /// Any existing MonoInitializator is removed first so each HUD sees only the state given here.
    /// A null state leaves none at all.
    /// </summary>
    GameplayHUDCanvas Hud(MonoEnumState? _state)
    {
        if (MonoInitializator.instance != null) UnityEngine.Object.DestroyImmediate(MonoInitializator.instance.gameObject);
        if (_state != null) Make<MonoInitializator>().statement = _state.Value;
        return Wired<GameplayHUDCanvas>(h => h.animatorComponent = h.gameObject.AddComponent<Animator>());
    }

    [Fact]
    public void HudHidesOnFirstLaunchAndSendsTravelingObjects()
    {
        // Only First and NextAsNew send "hidden" at startup. Next, or no initializator, sends
        // nothing.
        Assert.Equal(new[] { "hidden" }, Hud(MonoEnumState.First).animatorComponent.triggers);
        Assert.Equal(new[] { "hidden" }, Hud(MonoEnumState.NextAsNew).animatorComponent.triggers);
        Assert.Empty(Hud(MonoEnumState.Next).animatorComponent.triggers);
        var hud = Hud(null);
        hud.ShowUI();
        hud.HideUI();
        hud.HideUIInstant();
        // Triggers are recorded in call order.
        Assert.Equal(new[] { "unhide", "hide", "hidden" }, hud.animatorComponent.triggers);

        hud.travelingObjectSpawner = Make<CanvasTravelingObjectSpawner>("spawner");
        var start = new GameObject("start").transform;
        var end = new GameObject("end").transform;
        var coin = Prefab<Text>();
        int landed = 0;
        hud.SetTravelingObjectOnFinishedDelegate(() => landed++);
        var copies = hud.travelingObjectSpawner.transform;
        // A near end point and a far one both land within 0.7 seconds, so the flight time here
        // does not grow with distance.
        foreach (var far in new[] { 12f, 900f })
        {
            end.position = new Vector3(far, 0, 0);
            hud.SpawnTravelingObject(start, end, 1.5f, coin, new Vector3(0, 30, 0));
            Assert.Equal(1, copies.childCount);
            Engine.Run(0.6f);
            // Start and end are both at y 0, so a positive y mid-flight shows the (0, 30, 0)
            // offset lifting the copy.
            Assert.True(copies.GetChild(0).position.y > 0);
            Engine.Run(0.1f);
            Assert.Equal(0, copies.childCount);
        }
        // The delegate runs once per landed copy: two flights give 2.
        Assert.Equal(2, landed);
    }

    [Fact]
    public void EndlessSceneTornDownBySceneSwitch()
    {
        // The switch is expected to apply Procedures' quality level, destroy the endless
        // controller, and keep the same TransitionController as the instance.
        var transition = Make<TransitionController>();
        Make<Procedures>().qualityLevel = 2;
        var endless = Make<EndlessSceneController>();
        transition.SwitchScene(Scenes.GameMode);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("GameMode", SceneManager.GetActiveScene().name);
        Assert.True(endless == null);
        Assert.Same(transition, TransitionController.Instance);
    }

    [Fact]
    public void OptionsPopupGivesControlBackWhenClosed()
    {
        var debrief = Make<DebriefEndlessLite>();
        debrief.buttonsManagerObject = new GameObject("buttons");
        debrief.optionsPrefab = Prefab<DestroyablePopup>();
        // While the options popup is open, the buttons object is off. It comes back only after
        // OnClose and one frame.
        debrief.OnOptions();
        Assert.False(debrief.buttonsManagerObject.activeSelf);
        UnityEngine.Object.FindObjectOfType<DestroyablePopup>().OnClose();
        Engine.Frame();
        Assert.Null(UnityEngine.Object.FindObjectOfType<DestroyablePopup>());
        Assert.True(debrief.buttonsManagerObject.activeSelf);
    }

    [Fact]
    public void RatePopupShowsButtonsWhenClosed()
    {
        // Every field the debrief uses is set before time runs, with the fifth passable level and
        // a Best coin result.
        LevelSummaryMessage.GenerateLevelSummaryMessage(LevelsSequence.GetPassableLevelsSequence()[4]);
        Make<PassableDebriefingMessage>().coinsResult = PassableLevelResult.Best;
        Make<DebriefingCoinsLabel>().coinsLabel = Make<Text>();
        var spawner = Make<CanvasTravelingObjectSpawner>();
        spawner.endPoint = spawner.transform;
        spawner.coinPrefab = Prefab<Text>();
        var d = Make<DebriefPassableFullscreen>();
        d.canvasCoinsSpawner = spawner;
        d.starOne = new GameObject();
        d.starTwo = new GameObject();
        d.starThree = new GameObject();
        d.buttons = new GameObject();
        d.backButton = new GameObject();
        d.rewardedVideoButton = new GameObject();
        d.starParticles = Make<ParticleSystem>();
        d.labelOflevelNumber = Make<Text>();
        d.onPassableDebriefShown = ScriptableObject.CreateInstance<CylaLin.GameEvents.GameEvent>();
        d.isArcadeEnabled = ScriptableObject.CreateInstance<BoolParameter>();
        d.prefabOfRateUsPopup = Prefab<DestroyablePopup>();
        // After 4 seconds the rate popup is up and the buttons stay hidden. They return within one
        // second of the popup closing.
        Engine.Run(4);
        Assert.False(d.buttons.activeSelf);
        UnityEngine.Object.FindObjectOfType<DestroyablePopup>().OnClose();
        Engine.Run(1);
        Assert.True(d.buttons.activeSelf);
    }
}
