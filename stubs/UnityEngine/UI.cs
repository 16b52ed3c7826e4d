// Stand-in for UnityEngine UI: RectTransform, UnityEngine.UI graphics and controls.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// value is a plain field that nothing clamps. Unity's Slider clamps value to its range.
        /// </summary>
        public float maxValue = 1f, value;
    }
}
