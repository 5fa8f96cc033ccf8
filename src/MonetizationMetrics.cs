using UnityEngine;

/// <summary>
/// Spaces interstitials out; kept through scene loads so the interval runs across levels.
/// </summary>
public class MonetizationMetrics : MonoBehaviour
{
    public static MonetizationMetrics instance;

    // Seconds between two interstitials.
    public float interstitialInterval = 120.0f;

    private float lastTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            lastTime = Time.time;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // True once the interval has passed since the start or since it last answered true.
    public bool IsInterstitialIntervalReached()
    {
        if (Time.time - lastTime >= interstitialInterval)
        {
            lastTime = Time.time;
            return true;
        }
        return false;
    }
}
