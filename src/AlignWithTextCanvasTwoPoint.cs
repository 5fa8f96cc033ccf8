using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places an icon after a UI Text on a canvas, as AlignObjectWithTextMesh does in the 3D scene.
/// </summary>
public class AlignWithTextCanvasTwoPoint : MonoBehaviour
{
    public Text text;
    public RectTransform textPoint;
    public RectTransform iconPoint;
    public float characterWidth;

    public void Align()
    {
        Vector2 position = iconPoint.anchoredPosition;
        position.x = textPoint.anchoredPosition.x + text.text.Length * characterWidth;
        iconPoint.anchoredPosition = position;
    }
}
