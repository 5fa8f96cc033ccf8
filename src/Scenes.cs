// Scene names, as TransitionController loads them.
public enum Scenes
{
    Gameplay,
    GameMode,
    CharactersStore,
    CoinsStore,
    Gamble,
    ArcadeLevelsStore,
    EasyLevelsStore,
    HardcoreLevelsStore
}
