// Stands in for the Unity engine's UI, which no registry serves: only what src/ and example/ call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string content;

        public string text
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }
    }

    public class Image : Component
    {
        private Color imageColor;
        private float fill;

        public Color color
        {
            get
            {
                return imageColor;
            }
            set
            {
                imageColor = value;
            }
        }

        public float fillAmount
        {
            get
            {
                return fill;
            }
            set
            {
                fill = value;
            }
        }
    }
}
