// Stand-in for UnityEngine.Input (Unity engine): keys, mouse and touches that the host sets with
// SetKey, SetMouse and SetTouches. What the host sets shows from the next frame on (BeginFrame latches
// it at the start of each frame); GetKeyDown/Up and GetMouseButtonDown are true for that one frame.
// Touch phases come from consecutive frames: a new finger Began, a kept one Moved or Stationary, a
// finger no longer given Ended for one frame; a touch given as Ended or Canceled is taken as given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static Vector3 pendingMouse, mouse;
        static bool pendingPressed, pressed, lastPressed;
        static Touch[] pendingTouches = new Touch[0], current = new Touch[0];

        // Host: press (true) or release (false) a key from the next frame on.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                pendingKeys.Add(key);
            }
            else
            {
                pendingKeys.Remove(key);
            }
        }

        // Host: the mouse position (pixels, origin bottom left) and its left button from the next frame on.
        public static void SetMouse(Vector3 position, bool down)
        {
            pendingMouse = position;
            pendingPressed = down;
        }

        // Host: the fingers on the screen from the next frame on (none: every finger lifts).
        public static void SetTouches(params Touch[] touches)
        {
            pendingTouches = touches ?? new Touch[0];
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            keys.Clear();
            lastKeys.Clear();
            pendingMouse = mouse = Vector3.zero;
            pendingPressed = pressed = lastPressed = false;
            pendingTouches = current = new Touch[0];
        }

        static bool Over(Touch t) => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;

        internal static void BeginFrame()
        {
            lastKeys = keys;
            keys = new HashSet<KeyCode>(pendingKeys);
            mouse = pendingMouse;
            lastPressed = pressed;
            pressed = pendingPressed;

            var previous = new Dictionary<int, Touch>();
            Array.ForEach(Array.FindAll(current, t => !Over(t)), t => previous[t.fingerId] = t);
            var next = new List<Touch>();
            foreach (Touch given in pendingTouches)
            {
                Touch t = given;
                bool known = previous.Remove(t.fingerId, out Touch before);
                t.deltaTime = EngineHost.FrameTime;
                t.deltaPosition = known ? t.position - before.position : Vector2.zero;
                if (!Over(t))
                {
                    t.phase = !known ? TouchPhase.Began : t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                if (known || !Over(t))
                {
                    next.Add(t);
                }
            }
            foreach (Touch lifted in previous.Values)
            {
                next.Add(new Touch(lifted.fingerId, lifted.position, TouchPhase.Ended, Vector2.zero, EngineHost.FrameTime, lifted.tapCount));
            }
            current = next.ToArray();
            // A touch given as ended is given once.
            pendingTouches = Array.FindAll(pendingTouches, t => !Over(t));
        }

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);

        public static bool GetKeyDown(string name) => GetKeyDown(ToKeyCode(name));

        // Unity's key names: "a", "1", "space", "left shift", "up", "enter", ...
        static KeyCode ToKeyCode(string name)
        {
            string n = name.Replace(" ", "");
            n = n.Length == 1 && char.IsDigit(n[0]) ? "Alpha" + n : n == "enter" ? "return" : n;
            if (Enum.TryParse(n, true, out KeyCode key) || Enum.TryParse(n + "arrow", true, out key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // The host sets the left button (0) only.
        public static bool GetMouseButton(int button) => button == 0 && pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !lastPressed;

        public static Vector3 mousePosition => mouse;

        public static int touchCount => current.Length;

        public static Touch GetTouch(int index) => current[index];
    }
}
