// Stand-in for TextMesh Pro's TMP_InputField (not TextMesh Pro): an editable text box; while focused it takes the typed keys.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] TMP_Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        public bool readOnly;
        public bool onFocusSelectAll = true;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public SelectionEvent onDeselect = new SelectionEvent();

        int caret;
        bool allSelected;
        bool focused;

        public bool isFocused => focused;
        public TMP_Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; UpdateLabel(); } }
        public int caretPosition { get { return caret; } set { caret = Math.Clamp(value, 0, m_Text.Length); allSelected = false; } }
        public int stringPosition { get { return caretPosition; } set { caretPosition = value; } }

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
            bool hidden = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin;
            if (m_TextComponent != null) m_TextComponent.text = hidden ? new string('*', m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        bool Accept(string current, int pos, char c)
        {
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber: return char.IsDigit(c) || (c == '-' && pos == 0 && !current.Contains('-'));
                case ContentType.DecimalNumber:
                    return char.IsDigit(c) || (c == '-' && pos == 0 && !current.Contains('-')) || (c == '.' && !current.Contains('.'));
                case ContentType.Alphanumeric: return char.IsLetterOrDigit(c);
                case ContentType.Pin: return char.IsDigit(c);
                default: return true;
            }
        }

        // Focuses the field (and selects it in the current EventSystem); typed keys then go into it.
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || focused) return;
            focused = true;
            allSelected = onFocusSelectAll && m_Text.Length > 0;
            caret = m_Text.Length;
            Select();
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!focused) return;
            focused = false;
            allSelected = false;
            onEndEdit.Invoke(m_Text);
        }

        public void MoveTextEnd(bool shift) { caret = m_Text.Length; if (!shift) allSelected = false; }
        public void MoveTextStart(bool shift) { caret = 0; if (!shift) allSelected = false; }

        public override void OnSelect(BaseEventData eventData)
        {
            onSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            onDeselect.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField();
        }

        void Update()
        {
            if (!focused || readOnly || !IsInteractable()) return;
            string t = m_Text;
            bool enter = InputEditing.Apply(ref t, ref caret, ref allSelected, m_CharacterLimit, Accept);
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
