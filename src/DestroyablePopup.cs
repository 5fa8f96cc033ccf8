using UnityEngine;

/// <summary>
/// A popup (options, rate the app) that closes from its close button and calls onDestroy when it
/// is destroyed.
/// </summary>
public class DestroyablePopup : MonoBehaviour, IDestroyingDelegate
{
    public DestroyingDelegate onDestroy { get; set; }

    public void OnClose()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (onDestroy != null) onDestroy();
    }
}
