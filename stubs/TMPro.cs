// Stand-in for TextMesh Pro (not available here): labels that keep their text.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center }

    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text = string.Empty;
        public TextAlignmentOptions alignment;
        public float fontSize;
        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
