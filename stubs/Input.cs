// stand-in for the Unity engine's time, screen, input, camera, saved settings, log and platform, not
// the real thing. Whoever drives the frames sets the screen and the input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	/// <summary>A frame is 0.02 s of game time, whatever the wall clock does.</summary>
	public static class Time {
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public enum KeyCode { LeftArrow, RightArrow }

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		static List<Vector2> touches = new List<Vector2>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index_) { return new Touch { position = touches[index_] }; }
		public static bool GetKey(KeyCode key_) { return pressed.Contains(key_); }
		public static bool GetKeyDown(KeyCode key_) { return pressed.Contains(key_); }

		/// <summary>Holds these fingers down, in screen pixels, until they are set again.</summary>
		public static void SetTouches(params Vector2[] positions_) { touches = new List<Vector2>(positions_); }
		/// <summary>Presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key_) { pressed.Add(key_); }

		internal static void EndFrame() { pressed.Clear(); acceleration = Vector3.zero; }
		internal static void Clear() { EndFrame(); touches.Clear(); }
	}

	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p_) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p_.x / Screen.width * 2f - 1f) * HalfWidth, c.y + (p_.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p_.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p_) {
			Vector3 c = transform.position;
			return new Vector3(((p_.x - c.x) / HalfWidth + 1f) * 0.5f * Screen.width, ((p_.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height, p_.z - c.z);
		}
	}

	/// <summary>Saved integers, kept in a file so that they are there at the next start.</summary>
	public static class PlayerPrefs {
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values() {
			if (values != null) return values;
			values = new Dictionary<string, int>();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					string[] kv = line.Split('=');
					if (kv.Length == 2 && int.TryParse(kv[1], out int v)) values[kv[0]] = v;
				}
			}
			return values;
		}

		static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key_, int default_) { return Values().TryGetValue(key_, out int v) ? v : default_; }
		public static void SetInt(string key_, int value_) { Values()[key_] = value_; Save(); }
		public static void DeleteAll() { values = new Dictionary<string, int>(); Save(); }
	}

	public static class Debug {
		public static void Log(object message_) { Console.WriteLine(message_); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	}
}
