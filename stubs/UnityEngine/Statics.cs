// Stand-in for the Unity 4 engine (UnityEngine.dll): the static services the game's scripts call.
// Their state is set by the host (PlayerLoop.cs) as Unity would set it from the device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Return = 13 }
	public enum ScaleMode { StretchToFill }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		internal static string level = "";
		internal static string levelToLoad;
		internal static bool quit;

		/// <summary>
		/// Always false here; Unity gives true when the game runs in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return level; } }
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.OSXPlayer;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

		public static void LoadLevel(string name) { levelToLoad = name; }
		/// <summary>
		/// Only records the request for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit() { quit = true; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; internal set; } = "Desktop";
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
		public static bool showCursor { get; set; } = true;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int tapCount { get; internal set; }
	}

	// Held state (touches, keys, buttons, axes, mouse position) stays until the host changes it;
	// a press (mouse button, key or button up) lasts for the next frame only.
	public static class Input
	{
		internal static List<Touch> touchList = new List<Touch>();
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> pressed = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;

		public static bool anyKeyDown { get { foreach (string p in pressed) if (!p.Contains(" up ")) return true; return false; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		/// <summary>
		/// Gives only -1, 0 or 1 here. Unity returns the unsmoothed axis value, which for a
		/// joystick can lie in between.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return Math.Sign(GetAxis(axisName)); }
		public static bool GetButton(string buttonName) { return held.Contains("button " + buttonName); }
		public static bool GetButtonUp(string buttonName) { return pressed.Contains("button up " + buttonName); }
		public static bool GetKey(string name) { return held.Contains("key " + name); }
		public static bool GetKeyUp(KeyCode key) { return pressed.Contains("key up " + key); }
		public static bool GetMouseButtonDown(int button) { return pressed.Contains("mouse " + button); }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static void ResetInputAxes()
		{
			axes.Clear();
			held.Clear();
			pressed.Clear();
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static void DeleteKey(string key) { values.Remove(key); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> table = new Dictionary<string, Object>();
		internal static int unloads;

		public static Object Load(string path) { return table.TryGetValue(path, out Object o) ? o : null; }

		/// <summary>
		/// Only counts the call and returns a fresh AsyncOperation, and nothing is freed. Unity
		/// frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			unloads++;
			return new AsyncOperation();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { PlayerLoop.log.Add(message == null ? "Null" : message.ToString()); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	// Tests a ray against the enabled colliders of active objects: a SphereCollider by its radius,
	// any other collider as a unit box scaled by its transform. As in Unity, a collider the ray starts in is not hit.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, ~4);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (GameObject go in PlayerLoop.scene)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					if (!(c is Collider col) || !col.enabled || c.destroyed) continue;
					// A box here ignores rotation and collider size, and a sphere's radius is not
					// scaled by the transform, unlike Unity.
					float t = col is SphereCollider s ? HitSphere(origin, d, go.transform.position, s.radius) : HitBox(origin, d, go.transform.position, go.transform.localScale * 0.5f);
					if (t >= 0 && t <= best)
					{
						best = t;
						hitInfo.distance = t;
						hitInfo.point = origin + d * t;
						hitInfo.collider = col;
					}
				}
			}
			return hitInfo.collider != null;
		}

		static float HitSphere(Vector3 o, Vector3 d, Vector3 c, float r)
		{
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, d), disc = b * b - (Vector3.Dot(oc, oc) - r * r);
			if (disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}

		static float HitBox(Vector3 o, Vector3 d, Vector3 c, Vector3 half)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x - c.x, o.y - c.y, o.z - c.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-6f) { if (Math.Abs(os[i]) > hs[i]) return -1; continue; }
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > far ? -1 : near;
		}
	}

	public sealed class GUILayoutOption { }

	// Immediate mode GUI: nothing is drawn; the texts shown this frame are kept in PlayerLoop.shown,
	// and a button answers a click of this frame inside its rectangle (GUI space: y down from the top),
	// or on a touch build (iPhone, Android) a touch that begins inside it.
	public static class GUI
	{
		static Vector2 group;

		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; }

		/// <summary>
		/// Groups don't nest here: BeginGroup sets a single offset and EndGroup clears it. Unity
		/// adds the offsets of nested groups and clips to them.
		/// </summary>
		public static void BeginGroup(Rect position) { group = new Vector2(position.x, position.y); }
		public static void EndGroup() { group = Vector2.zero; }
		public static void Box(Rect position, string text) { PlayerLoop.shown.Add(text); }
		public static void Label(Rect position, string text) { PlayerLoop.shown.Add(text); }
		public static void Label(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }

		/// <summary>
		/// Answers on the frame of the press; Unity's GUI.Button returns true when the mouse is
		/// released over it.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			PlayerLoop.shown.Add(text);
			bool touchBuild = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
			foreach (Touch t in Input.touchList)
				if (touchBuild && t.phase == TouchPhase.Began && Inside(position, t.position)) return true;
			return Input.GetMouseButtonDown(0) && Inside(position, Input.mousePosition);
		}

		static bool Inside(Rect position, Vector3 screen) { return position.Contains(screen.x - group.x, Screen.height - screen.y - group.y); }
	}

	public static class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void EndVertical() { }
		public static void Label(string text, params GUILayoutOption[] options) { PlayerLoop.shown.Add(text); }
		public static void Space(float pixels) { }
	}
}
