// Stand-in for Unity's engine: the UnityEngine.UI widgets the game uses (state only, nothing is drawn).
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        internal override bool takesPointer { get { return enabled; } }
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : MonoBehaviour
    {
        internal override bool takesPointer { get { return enabled; } }
    }
}
