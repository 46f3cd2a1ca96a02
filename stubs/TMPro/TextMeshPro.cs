// Stand-in for TMPro (TextMesh Pro): UI text components holding their text, with no mesh behind them.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        public float fontSize = 36f;

        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public float alpha { get { return color.a; } set { var c = color; c.a = value; color = c; } }
        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
