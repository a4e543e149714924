// Part of the stand-in for Unity's input fields (not Unity): applies this frame's keyboard input to a focused field.
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // What InputField and TMP_InputField share: the text, the caret, focus and typing.
    public abstract class InputEditing : Selectable, IPointerClickHandler
    {
        [SerializeField] protected string m_Text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        protected int caret;
        protected bool allSelected;
        protected bool focused;

        public int caretPosition { get { return caret; } set { caret = Math.Clamp(value, 0, m_Text.Length); allSelected = false; } }

        public string text { get { return m_Text; } set { SetText(value); } }

        void SetText(string value)
        {
            value = value ?? "";
            if (value == m_Text) return;
            m_Text = value;
            caret = Math.Min(caret, value.Length);
            UpdateLabel();
            onValueChanged.Invoke(value);
        }

        protected virtual void UpdateLabel() { }

        // Focuses the field (and selects it in the current EventSystem); typed keys then go into it.
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || focused) return;
            focused = true;
            allSelected = m_Text.Length > 0;
            caret = m_Text.Length;
            Select();
        }

        void DeactivateInputField()
        {
            if (!focused) return;
            focused = false;
            allSelected = false;
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData) { ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField();
        }

        // Edits the text at the caret with Input.inputString (Unity style: '\b' deletes, '\n'/'\r' submits); a full
        // selection is replaced by the first key. Return / Enter ends the editing.
        void Update()
        {
            if (!focused || !IsInteractable()) return;
            string typed = Input.inputString ?? "";
            var sb = new StringBuilder(m_Text ?? "");
            caret = Math.Clamp(caret, 0, sb.Length);
            bool enter = false;
            foreach (char c in typed)
            {
                if (c == '\n' || c == '\r') { enter = true; break; }
                if (c == '\b') { Backspace(sb); continue; }
                if (char.IsControl(c)) continue;
                if (allSelected) { sb.Clear(); caret = 0; allSelected = false; }
                sb.Insert(caret, c);
                caret++;
            }
            if (typed.IndexOf('\b') < 0 && Input.GetKeyDown(KeyCode.Backspace)) Backspace(sb);
            if (!enter && typed.IndexOf('\n') < 0 && typed.IndexOf('\r') < 0
                && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) enter = true;
            SetText(sb.ToString());
            if (enter) DeactivateInputField();
        }

        void Backspace(StringBuilder sb)
        {
            if (allSelected) { sb.Clear(); caret = 0; allSelected = false; }
            else if (caret > 0) { sb.Remove(caret - 1, 1); caret--; }
        }

        void OnDisable() { DeactivateInputField(); }
    }
}
