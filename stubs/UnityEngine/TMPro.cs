// Stand-in for TextMesh Pro: text that the host reads instead of drawing it.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center, Left, Right }

    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
        public bool autoSizeTextContainer;

        public float alpha
        {
            get { return color.a; }
            set { color.a = value; }
        }
    }
}
