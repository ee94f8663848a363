// Stand-in for TextMesh Pro (TMPro): a text graphic that holds its string. Not the real package.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string m_text = "";
        public string text { get => m_text; set => m_text = value; }
    }
}
