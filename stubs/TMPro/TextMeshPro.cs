// Stand-in for TMPro (TextMesh Pro): a UI text component holding its text, with no mesh behind it.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        string m_text = string.Empty;

        public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
    }
}
