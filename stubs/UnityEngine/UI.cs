// Stand-in for the Unity engine's UI: the values that the widgets show, and nothing drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>The value stays within the range, as the engine's slider keeps it.</summary>
    public class Slider : Behaviour
    {
        float min, max = 1, current;

        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }

        public float value
        {
            get { return current; }
            set { current = value < min ? min : value > max ? max : value; }
        }
    }
}
