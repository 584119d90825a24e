// Stands in for Unity's UI (UnityEngine.UI): only the members the game's scripts and the example use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public System.Action onClick; // wired by the scene, invoked by the host on a click
        public Image image { get { return GetComponent<Image>(); } }
    }
}
