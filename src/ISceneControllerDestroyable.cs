// A scene's controller, torn down by TransitionController before the next scene loads.
public interface ISceneControllerDestroyable
{
    void DestroyScene();
}
