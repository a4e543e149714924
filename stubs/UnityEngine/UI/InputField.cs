// Stand-in for Unity's UnityEngine.UI.InputField (not Unity): an editable text box; while focused it takes the typed keys.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        public bool readOnly;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();

        int caret;
        bool allSelected;
        bool focused;

        public bool isFocused => focused;
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }
        public int caretPosition { get { return caret; } set { caret = Math.Clamp(value, 0, m_Text.Length); allSelected = false; } }

        public string text { get { return m_Text; } set { SetText(value, true); } }
        public void SetTextWithoutNotify(string value) { SetText(value, false); }

        void SetText(string value, bool notify)
        {
            value = value ?? "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text) return;
            m_Text = value;
            caret = Math.Min(caret, value.Length);
            UpdateLabel();
            if (notify) onValueChanged.Invoke(value);
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || focused) return;
            focused = true;
            allSelected = m_Text.Length > 0;
            caret = m_Text.Length;
            Select();
        }

        public void DeactivateInputField()
        {
            if (!focused) return;
            focused = false;
            allSelected = false;
            onEndEdit.Invoke(m_Text);
        }

        public void MoveTextEnd(bool shift) { caret = m_Text.Length; if (!shift) allSelected = false; }
        public void MoveTextStart(bool shift) { caret = 0; if (!shift) allSelected = false; }

        public override void OnSelect(BaseEventData eventData) { ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField();
        }

        void Update()
        {
            if (!focused || readOnly || !IsInteractable()) return;
            string t = m_Text;
            bool enter = InputEditing.Apply(ref t, ref caret, ref allSelected, m_CharacterLimit, null);
            SetText(t, true);
            if (enter)
            {
                onSubmit.Invoke(m_Text);
                DeactivateInputField();
            }
        }

        void OnDisable() { DeactivateInputField(); }
    }
}
