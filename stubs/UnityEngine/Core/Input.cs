// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase (Unity engine): touches, mouse and keys as the host sets them, advanced per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> s_Touches = new List<Touch>();
        static readonly Dictionary<int, (Vector2 pos, TouchPhase phase)> s_SetTouches = new Dictionary<int, (Vector2, TouchPhase)>();
        static readonly List<int> s_SetOrder = new List<int>();

        static Vector3 s_MousePosition;
        static bool s_MouseHeld, s_MousePendingDown, s_MousePendingUp, s_MouseDown, s_MouseUp;

        static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

        // ---- host side ----

        /// <summary>Puts a touch for the next frame; touches not set again advance by themselves (Began/Moved to Stationary, Ended/Canceled go away).</summary>
        public static void SetTouch(int fingerId, Vector2 screenPos, TouchPhase phase)
        {
            if (!s_SetTouches.ContainsKey(fingerId)) s_SetOrder.Add(fingerId);
            s_SetTouches[fingerId] = (screenPos, phase);
        }

        /// <summary>Removes every touch at once.</summary>
        public static void ClearTouches()
        {
            s_Touches.Clear();
            s_SetTouches.Clear();
            s_SetOrder.Clear();
        }

        /// <summary>Moves the mouse and sets the left button; a press or release shows as GetMouseButtonDown/Up on the next frame.</summary>
        public static void SetMouse(Vector2 screenPos, bool buttonDown)
        {
            s_MousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
            if (buttonDown && !s_MouseHeld) s_MousePendingDown = true;
            if (!buttonDown && s_MouseHeld) s_MousePendingUp = true;
            s_MouseHeld = buttonDown;
        }

        /// <summary>Presses or releases a key; it shows as GetKeyDown/Up on the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_KeysHeld.Add(key)) s_KeysPendingDown.Add(key);
            if (!down && s_KeysHeld.Remove(key)) s_KeysPendingUp.Add(key);
        }

        /// <summary>Called by the frame loop before Update.</summary>
        internal static void NewFrame()
        {
            float dt = Time.unscaledDeltaTime;
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (s_SetTouches.ContainsKey(t.fingerId)) continue;
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    s_Touches.RemoveAt(i);
                    continue;
                }
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                t.deltaTime = dt;
                s_Touches[i] = t;
            }
            foreach (int id in s_SetOrder)
            {
                (Vector2 pos, TouchPhase phase) = s_SetTouches[id];
                int index = s_Touches.FindIndex(x => x.fingerId == id);
                // A new touch always gets a tapCount of 1 and a pressure of 1, while Unity counts
                // repeated taps and reports the device's pressure.
                Touch t = index >= 0 ? s_Touches[index] : new Touch { fingerId = id, position = pos, tapCount = 1, pressure = 1f, maximumPossiblePressure = 1f };
                t.deltaPosition = index >= 0 ? pos - t.position : Vector2.zero;
                t.position = pos;
                t.rawPosition = pos;
                t.phase = phase;
                t.deltaTime = dt;
                if (index >= 0) s_Touches[index] = t;
                else s_Touches.Add(t);
            }
            // As Unity's simulateMouseWithTouches: the mouse position follows the first touch, which presses and releases the left button
            if (s_Touches.Count > 0) s_MousePosition = s_Touches[0].position;
            if (s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Began && !s_MouseHeld) s_MouseHeld = s_MousePendingDown = true;
            if (s_Touches.Count > 0 && s_Touches[0].phase is TouchPhase.Ended or TouchPhase.Canceled && s_MouseHeld)
            {
                s_MouseHeld = false;
                s_MousePendingUp = true;
            }
            s_SetTouches.Clear();
            s_SetOrder.Clear();

            s_MouseDown = s_MousePendingDown;
            s_MouseUp = s_MousePendingUp;
            s_MousePendingDown = s_MousePendingUp = false;

            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_KeysPendingDown);
            s_KeysUp.Clear();
            s_KeysUp.UnionWith(s_KeysPendingUp);
            s_KeysPendingDown.Clear();
            s_KeysPendingUp.Clear();
        }

        internal static void Reset()
        {
            ClearTouches();
            s_MousePosition = Vector3.zero;
            s_MouseHeld = s_MousePendingDown = s_MousePendingUp = s_MouseDown = s_MouseUp = false;
            s_KeysHeld.Clear();
            s_KeysPendingDown.Clear();
            s_KeysPendingUp.Clear();
            s_KeysDown.Clear();
            s_KeysUp.Clear();
        }

        // ---- Unity API ----
        public static bool touchSupported => true;
        public static int touchCount => s_Touches.Count;
        public static Touch[] touches => s_Touches.ToArray();

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static Vector3 mousePosition => s_MousePosition;

        /// <summary>
        /// Only the left button (0) is tracked, so button 1 or higher always gives false here,
        /// unlike Unity, which reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_MouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;


        static int MouseButton(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? key - KeyCode.Mouse0 : -1;

        public static bool GetKey(KeyCode key)
        {
            int b = MouseButton(key);
            return b >= 0 ? GetMouseButton(b) : s_KeysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int b = MouseButton(key);
            return b >= 0 ? GetMouseButtonDown(b) : s_KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int b = MouseButton(key);
            return b >= 0 ? GetMouseButtonUp(b) : s_KeysUp.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    // Only Horizontal and Vertical are known, each read from the arrow keys and
                    // WASD; any other name throws, while Unity's default input settings define
                    // more axes, such as Mouse X or Jump.
                    return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        /// <summary>
        /// Gives the raw value of -1, 0 or 1 with no smoothing, unlike Unity, which moves keyboard
        /// axes gradually by their sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        static float Axis(KeyCode a, KeyCode b) => s_KeysHeld.Contains(a) || s_KeysHeld.Contains(b) ? 1f : 0f;
    }
}
