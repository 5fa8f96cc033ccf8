// Stand-in for the Unity engine's UI components: they keep what they are told; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }

    public class Text : Graphic { public string text; }

    public class Image : Graphic
    {
        public enum Type { Simple, Tiled = 2 }
        public Sprite sprite;
        public Type type;
    }
}
