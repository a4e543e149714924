// Stand-in for Unity's legacy Input and the Input System's Keyboard (not Unity): keys, typed text and clicks fed by the host for the next frame.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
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
            if (k >= KeyCode.A && k <= KeyCode.Z) return (char)k;
            if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return (char)k;
            if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return (char)('0' + (k - KeyCode.Keypad0));
            switch (k)
            {
                case KeyCode.Return: case KeyCode.KeypadEnter: return '\n';
                case KeyCode.Backspace: return '\b';
                case KeyCode.Space: return ' ';
                case KeyCode.KeypadPeriod: return '.';
                default: return (int)k >= 33 && (int)k <= 126 ? (char)k : '\0';
            }
        }
        static KeyCode KeyOf(char c)
        {
            if (c >= 'a' && c <= 'z') return (KeyCode)c;
            if (c >= 'A' && c <= 'Z') return (KeyCode)char.ToLowerInvariant(c);
            if (c == '\n') return KeyCode.Return;
            if (c == '\b') return KeyCode.Backspace;
            if (c == '\t') return KeyCode.Tab;
            if (c >= ' ' && c <= '~' && Enum.IsDefined(typeof(KeyCode), (int)c)) return (KeyCode)c;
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
