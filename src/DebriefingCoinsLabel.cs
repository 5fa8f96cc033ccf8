using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coins label of the passed-level debrief; it starts at the stored coins and the debrief counts
/// it up as traveling coins land.
/// </summary>
public class DebriefingCoinsLabel : MonoBehaviour
{
    public static DebriefingCoinsLabel instance;

    public Text coinsLabel;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (CoinsStorage.instance != null)
        {
            coinsLabel.text = CoinsStorage.instance.GetCoins().ToString();
        }
    }
}
