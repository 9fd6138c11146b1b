// Stands in for Unity's engine: Input (fed by UnityHost), Touch, KeyCode, Event and EventType.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Space = 32
    }

    public enum EventType
    {
        Repaint = 7, mouseDrag = 3, Layout = 8
    }

    public class Event
    {
        public EventType type;
        public Vector2 delta;
        public static Event current { get; internal set; }
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public int fingerId { get; internal set; }
    }

    public static class Input
    {
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), keys = new List<KeyCode>();
        static Vector2? queuedDrag;
        static float? queuedPinch;
        static bool? queuedMouse;
        static bool mouseHeld, mouseDown, mouseUp, dragged;
        static Vector2 dragDelta;
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool anyKeyDown { get { return keys.Count > 0 || mouseDown || touches.Length > 0; } }
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity, which
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void PressKey(KeyCode key) { queuedKeys.Add(key); }
        internal static void Drag(Vector2 delta) { queuedDrag = (queuedDrag ?? Vector2.zero) + delta; }
        internal static void Pinch(float d) { queuedPinch = (queuedPinch ?? 0) + d; }
        internal static void Mouse(Vector2 position, bool? down) { mousePosition = position; if (down.HasValue) queuedMouse = down; }

        internal static void BeginFrame()
        {
            keys.Clear(); keys.AddRange(queuedKeys); queuedKeys.Clear();
            mouseDown = queuedMouse == true && !mouseHeld;
            mouseUp = queuedMouse == false && mouseHeld;
            if (queuedMouse.HasValue) mouseHeld = queuedMouse.Value;
            queuedMouse = null;
            dragged = queuedDrag.HasValue;
            dragDelta = queuedDrag ?? Vector2.zero;
            Vector2 p = mousePosition;
            if (queuedPinch.HasValue)
            {
                float d = queuedPinch.Value, half = (200 + d) / 2;
                Vector2 c = new Vector2(Screen.width / 2, Screen.height / 2), dir = new Vector2(1, 0);
                // Touches are made up each frame from the queued pinch or drag, and every one
                // keeps fingerId 0, unlike Unity, which reports real screen fingers with distinct
                // ids.
                touches = new[] { new Touch { position = c - dir * half, deltaPosition = dir * (-d / 2) },
                                  new Touch { position = c + dir * half, deltaPosition = dir * (d / 2) } };
            }
            else if (dragged) touches = new[] { new Touch { position = p + dragDelta, deltaPosition = dragDelta } };
            else touches = new Touch[0];
            queuedDrag = null; queuedPinch = null;
        }

        internal static Event MakeEvent()
        {
            return dragged && touches.Length == 1 ? new Event { type = EventType.mouseDrag, delta = dragDelta } : new Event { type = EventType.Repaint };
        }

        internal static void Reset()
        {
            queuedKeys.Clear(); keys.Clear();
            queuedDrag = null; queuedPinch = null; queuedMouse = null;
            mouseHeld = mouseDown = mouseUp = dragged = false;
            touches = new Touch[0];
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
    }
}
