// Stand-in for Unity's Input: keys, mouse and touches are injected by the start (PressKey, SetMouse, SetTouches).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static bool _mouseWanted, _mouseHeld;
        static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => _touches.Length;
        public static Touch[] touches => (Touch[])_touches.Clone();

        public static void PressKey(KeyCode key) => _pending.Add(key);

        public static void SetMouse(bool held, Vector3 position)
        {
            _mouseWanted = held;
            mousePosition = position;
        }

        public static void SetTouches(params Touch[] touches) => _touches = touches ?? new Touch[0];

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        /// <summary>
        /// Only button 0 ever reads as held in this stub, unlike Unity, which also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _mouseHeld;
        public static Touch GetTouch(int index) => _touches[index];

        internal static void Reset()
        {
            _pending.Clear();
            _down.Clear();
            _mouseWanted = _mouseHeld = false;
            mousePosition = Vector3.zero;
            _touches = new Touch[0];
        }

        internal static void BeginFrame()
        {
            _down.UnionWith(_pending);
            _pending.Clear();
            _mouseHeld = _mouseWanted;
        }

        internal static void EndFrame()
        {
            _down.Clear();
        }
    }
}
