using UnityEngine;

/// <summary>
/// The coins counter shown over the level; UpdateUI follows the coins storage.
/// </summary>
public class CoinsUIGameplay : MonoBehaviour
{
    public static CoinsUIGameplay instance;

    public TextMesh label;
    public Animator animatorComponent;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void UpdateUI(bool _animate)
    {
        label.text = CoinsStorage.instance.GetCoins().ToString();

        if (_animate)
        {
            animatorComponent.SetTrigger("update");
        }
    }
}
