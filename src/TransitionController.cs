/*
 * Keeps one scene switcher through loads; each switch lets every ISceneControllerDestroyable in
 * the scene clean up, then loads the scene named like the enum value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionController : MonoBehaviour
{
    public static TransitionController Instance;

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

    // Tears down the current scene's controllers, then loads the scene of that name.
    public void SwitchScene(Scenes _scene)
    {
        // FindObjectsOfType skips inactive objects, so controllers on them get no DestroyScene.
        foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            ISceneControllerDestroyable controller = behaviour as ISceneControllerDestroyable;
            if (controller != null)
            {
                controller.DestroyScene();
            }
        }
        SceneManager.LoadScene(_scene.ToString());
    }
}
