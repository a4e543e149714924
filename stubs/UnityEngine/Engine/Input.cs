// Stand-in for Unity's legacy Input and the Input System's Keyboard (not Unity): keys, typed text and clicks fed by the host for the next frame.
using System.Collections.Generic;
using System.Text;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, KeypadEnter = 271, F8 = 289,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        static readonly object gate = new object();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly StringBuilder pendingText = new StringBuilder();
        static readonly HashSet<int> pendingClicks = new HashSet<int>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<int> clicks = new HashSet<int>();
        static string text = "";

        public static string inputString => text;
        /// <summary>
        /// Settable so the host can place the pointer, whereas Unity's Input.mousePosition is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => clicks.Contains(button);

        /// <summary>Host hook: the key goes down during the next frame (printable keys also add their character to inputString).</summary>
        public static void PressKey(KeyCode k)
        {
            lock (gate)
            {
                pendingKeys.Add(k);
                char c = CharOf(k);
                if (c != '\0') pendingText.Append(c);
            }
        }
        /// <summary>Host hook: the text arrives in inputString during the next frame, with the matching key presses.</summary>
        public static void TypeString(string s)
        {
            if (string.IsNullOrEmpty(s)) return;
            lock (gate)
            {
                foreach (var ch in s)
                {
                    pendingText.Append(ch == '\r' ? '\n' : ch);
                    var k = KeyOf(ch);
                    if (k != KeyCode.None) pendingKeys.Add(k);
                }
            }
        }

        internal static void BeginFrame()
        {
            lock (gate)
            {
                keys = new HashSet<KeyCode>(pendingKeys);
                clicks = new HashSet<int>(pendingClicks);
                foreach (var b in clicks) keys.Add(KeyCode.Mouse0 + b);
                text = pendingText.ToString();
                pendingKeys.Clear(); pendingClicks.Clear(); pendingText.Clear();
            }
        }
        internal static void Clear()
        {
            lock (gate) { pendingKeys.Clear(); pendingClicks.Clear(); pendingText.Clear(); }
            keys = new HashSet<KeyCode>(); clicks = new HashSet<int>(); text = ""; mousePosition = Vector3.zero;
        }

        static char CharOf(KeyCode k)
        {
            switch (k)
            {
                case KeyCode.Return: case KeyCode.KeypadEnter: return '\n';
                case KeyCode.Backspace: return '\b';
                default: return '\0';
            }
        }
        static KeyCode KeyOf(char c)
        {
            if (c == '\n') return KeyCode.Return;
            if (c == '\b') return KeyCode.Backspace;
            return KeyCode.None;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        readonly KeyCode key;
        internal ButtonControl(KeyCode key) { this.key = key; }
        public bool wasPressedThisFrame => Input.GetKeyDown(key);
    }
    public class KeyControl : ButtonControl { internal KeyControl(KeyCode key) : base(key) { } }
}

namespace UnityEngine.InputSystem
{
    using UnityEngine.InputSystem.Controls;

    /// <summary>The Input System keyboard, reading the same host-fed key presses as the legacy Input.</summary>
    public class Keyboard
    {
        public static Keyboard current { get; set; } = new Keyboard();
        public KeyControl enterKey { get; } = new KeyControl(KeyCode.Return);
        public KeyControl numpadEnterKey { get; } = new KeyControl(KeyCode.KeypadEnter);
    }
}
