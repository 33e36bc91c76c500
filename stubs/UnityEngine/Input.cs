// Stand-in for the Unity engine's UnityEngine API (not the engine): Input and KeyCode.
// The host and the tests set the input through Press/Release/SetAxis/AddJoystick/SetButton.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<string> joysticks = new List<string>();
		static bool anyDown;

		public static Vector3 acceleration { get; set; }
		public static bool anyKeyDown { get { return anyDown; } }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static string[] GetJoystickNames() { return joysticks.ToArray(); }

		/// <summary>
		/// An axis name that has not been set gives 0 in this stub, unlike Unity, which throws. The
		/// arrow and letter keys move an axis straight to ±1 here, with no smoothing.
		/// </summary>
		public static float GetAxis(string name)
		{
			axes.TryGetValue(name, out float v);
			if (name == "Horizontal") v += Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
			else if (name == "Vertical") v += Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
			else return v;
			return Math.Clamp(v, -1f, 1f);
		}
		static float Keys(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		// stand-in setters (host and tests)
		public static void Press(KeyCode k) { held.Add(k); anyDown = true; }
		public static void Release(KeyCode k) { held.Remove(k); up.Add(k); }
		public static void SetAxis(string name, float v) { axes[name] = v; }
		public static void AddJoystick(string name) { joysticks.Add(name); }
		public static void SetButton(string name, bool isDown)
		{
			if (isDown && buttons.Add(name)) anyDown = true;
			if (!isDown) buttons.Remove(name);
		}

		internal static void EndFrame() { up.Clear(); anyDown = false; }
		internal static void Reset()
		{
			EndFrame(); held.Clear(); buttons.Clear(); axes.Clear(); joysticks.Clear();
			acceleration = default;
		}
	}

	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304
	}
}
