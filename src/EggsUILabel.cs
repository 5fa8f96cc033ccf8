/*
 * Shows the EggsStorage count in a TextMesh, filling it once in Awake and again on each
 * UpdateLabel call; only the first label registers as instance.
 */
using UnityEngine;

public class EggsUILabel : MonoBehaviour
{
    public static EggsUILabel instance;

    public TextMesh label;

    private void Awake()
    {
        Singleton();
        SetupLabel();
    }

    private void Singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void SetupLabel()
    {
        if (EggsStorage.instance != null)
        {
            label.text = EggsStorage.instance.GetEggs().ToString();
        }
    }    

    public void UpdateLabel()
    {
        label.text = EggsStorage.instance.GetEggs().ToString();
    }
}
