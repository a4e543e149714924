// Part of the stand-in for Unity's input fields (not Unity): applies this frame's keyboard input to a focused field.
using System;
using System.Text;

namespace UnityEngine.UI
{
    internal static class InputEditing
    {
        // Edits text at the caret with Input.inputString (Unity style: '\b' deletes, '\n'/'\r' submits); a full
        // selection is replaced by the first key. Returns true when Return / Enter was pressed.
        internal static bool Apply(ref string text, ref int caret, ref bool allSelected, int limit, Func<string, int, char, bool> accept)
        {
            string typed = Input.inputString ?? "";
            var sb = new StringBuilder(text ?? "");
            caret = Math.Clamp(caret, 0, sb.Length);
            bool enter = false;
            foreach (char c in typed)
            {
                if (c == '\n' || c == '\r') { enter = true; break; }
                if (c == '\b') { Backspace(sb, ref caret, ref allSelected); continue; }
                if (char.IsControl(c)) continue;
                if (accept != null && !accept(sb.ToString(), allSelected ? 0 : caret, c)) continue;
                if (allSelected) { sb.Clear(); caret = 0; allSelected = false; }
                if (limit > 0 && sb.Length >= limit) continue;
                sb.Insert(caret, c);
                caret++;
            }
            if (typed.IndexOf('\b') < 0 && Input.GetKeyDown(KeyCode.Backspace)) Backspace(sb, ref caret, ref allSelected);
            if (!enter && typed.IndexOf('\n') < 0 && typed.IndexOf('\r') < 0
                && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) enter = true;
            text = sb.ToString();
            return enter;
        }

        static void Backspace(StringBuilder sb, ref int caret, ref bool allSelected)
        {
            if (allSelected) { sb.Clear(); caret = 0; allSelected = false; }
            else if (caret > 0) { sb.Remove(caret - 1, 1); caret--; }
        }
    }
}
