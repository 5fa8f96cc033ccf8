using UnityEngine;

public delegate void NavigationPopupDelegate();

/// <summary>
/// A menu over the screen; instance is set while one is open.
/// </summary>
public class NavigationPopup : MonoBehaviour
{
    public static NavigationPopup instance;

    private NavigationPopupDelegate onCloseDelegate;
    public NavigationPopupDelegate OnCloseDelegate
    {
        set { onCloseDelegate = value; }
        get { return onCloseDelegate; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    // Wired to the close button.
    public void OnClose()
    {
        if (onCloseDelegate != null) onCloseDelegate();
        Destroy(gameObject);
    }
}
