using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A button in the 3D scene: a click invokes onClick only while the button is active.
/// </summary>
public class Button3DSwapObject : MonoBehaviour
{
    public bool isActive = true;
    public UnityEvent onClick;

    void OnMouseUpAsButton()
    {
        if (isActive)
        {
            onClick.Invoke();
        }
    }
}
