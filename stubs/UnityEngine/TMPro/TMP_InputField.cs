// Stand-in for TextMesh Pro's TMP_InputField (not TextMesh Pro): an editable text box; while focused it takes the typed keys.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : InputEditing
    {
        [SerializeField] TMP_Text m_TextComponent;

        public bool isFocused => focused;
        public TMP_Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }

        protected override void UpdateLabel() { if (m_TextComponent != null) m_TextComponent.text = m_Text; }

        public void MoveTextEnd(bool shift) { caret = m_Text.Length; if (!shift) allSelected = false; }
    }
}
