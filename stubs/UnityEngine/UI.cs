// Stand-in for the Unity engine's UI package, which is not rebuilt here: the UI components that the
// scripts read and write. Nothing is drawn; the host shows their state as text.
namespace UnityEngine.UI
{
    public sealed class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public sealed class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Material material = new Material();
    }

    public sealed class Button : Component
    {
        public bool interactable = true;
    }

    public sealed class Outline : Component
    {
        public Color effectColor;
    }
}
