using UnityEngine;

/// <summary>
/// Places an icon beside the end of a TextMesh's text.
/// </summary>
public class AlignObjectWithTextMesh : MonoBehaviour
{
    public TextMesh textMesh;
    public Transform icon;
    public float characterWidth;

    public void Align()
    {
        // One character width further per character, e.g. "150" puts the icon three widths along.
        Vector3 position = icon.localPosition;
        position.x = textMesh.transform.localPosition.x + textMesh.text.Length * characterWidth;
        icon.localPosition = position;
    }
}
