/*
 * Stands in for the Unity engine's input (what the host presses, sets and plugs in), time and
 * log. KeyCode keeps the engine's names and numbers of the keys the game binds.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Joystick1Button1 = 351, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button9 = 359,
        Joystick2Button1 = 371, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button9 = 379,
        Joystick3Button1 = 391, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button9 = 399,
        Joystick4Button1 = 411, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button9 = 419,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_WasHeld = new HashSet<KeyCode>();
        internal static HashSet<int> s_Clicked = new HashSet<int>();
        internal static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static List<string> s_Joysticks = new List<string>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_WasHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_WasHeld.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_Clicked.Contains(button); }

        public static float GetAxis(string axisName)
        {
            float fValue;
            return s_Axes.TryGetValue(axisName, out fValue) ? fValue : 0f;
        }

        public static string[] GetJoystickNames() { return s_Joysticks.ToArray(); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Log(message); }
    }

    public class WaitForSeconds
    {
        internal float m_fSeconds;

        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }
}
