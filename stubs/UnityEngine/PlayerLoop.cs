// Stand-in for the Unity 4 player: the host side that no script calls. It keeps the scene, runs the frame loop
// (Awake, Start, Update, coroutines, LateUpdate, OnGUI, destroys at the end of the frame, level loads), clones
// objects for Instantiate, and lets the host (the example and the tests) set the device, the input and the Resources table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// What the scripts printed, the exceptions they threw (Unity logs them and goes on), and the texts OnGUI showed this frame.
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> shown = new List<string>();

		public static string loadedLevel { get { return Application.level; } }
		public static bool quit { get { return Application.quit; } }
		public static int unloadedAssets { get { return Resources.unloads; } }

		public static void Reset()
		{
			scene.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			log.Clear();
			errors.Clear();
			shown.Clear();
			PlayerPrefs.values.Clear();
			Input.touchList.Clear();
			Input.ResetInputAxes();
			Input.mouse = Vector3.zero;
			Resources.table.Clear();
			Resources.unloads = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Application.level = "";
			Application.levelToLoad = null;
			Application.quit = false;
			Device(RuntimePlatform.OSXPlayer, "Desktop", 480, 320);
			Application.systemLanguage = SystemLanguage.English;
			Screen.showCursor = true;
			Random.source = new System.Random(1);
		}

		public static void Device(RuntimePlatform platform, string deviceModel, int width, int height)
		{
			Application.platform = platform;
			SystemInfo.deviceModel = deviceModel;
			Screen.width = width;
			Screen.height = height;
		}

		public static void Language(SystemLanguage language) { Application.systemLanguage = language; }

		public static void Resource(string path, Object asset) { Resources.table[path] = asset; }

		public static AudioClip Clip(float length) { return new AudioClip { length = length }; }

		// A prefab: an object outside the scene, to be cloned by Instantiate.
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		public static Touch Touch(int fingerId, float x, float y, TouchPhase phase, int tapCount = 1)
		{
			Touch t = new Touch { fingerId = fingerId, position = new Vector2(x, y), phase = phase, tapCount = tapCount };
			Touch before = Input.touchList.Find(p => p.fingerId == fingerId);
			if (Input.touchList.Contains(before)) t.deltaPosition = t.position - before.position;
			return t;
		}

		public static void Touches(params Touch[] touches)
		{
			Input.touchList.Clear();
			Input.touchList.AddRange(touches);
		}

		public static void Key(string name, bool down)
		{
			if (down && Input.held.Add("key " + name)) Input.pressed.Add("key down " + name);
			if (!down) Input.held.Remove("key " + name);
		}

		public static void KeyUp(KeyCode key) { Input.pressed.Add("key up " + key); }

		public static void Button(string name, bool down)
		{
			if (down && Input.held.Add("button " + name)) Input.pressed.Add("button down " + name);
			if (!down && Input.held.Remove("button " + name)) Input.pressed.Add("button up " + name);
		}

		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Mouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }

		public static void Click(float x, float y)
		{
			Mouse(x, y);
			Input.pressed.Add("mouse 0");
		}

		public static void Run(float seconds, float deltaTime = 1 / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
		}

		/// <summary>
		/// Only Start, Update, coroutines, LateUpdate and OnGUI are sent each frame, and no
		/// FixedUpdate is called here. Unity also runs FixedUpdate on its fixed timestep before
		/// Update.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			shown.Clear();
			Coroutine[] running = coroutines.ToArray();
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour m in live)
				if (!m.started && Alive(m)) { m.started = true; Call(m, "Start"); }
			foreach (MonoBehaviour m in live)
				if (Alive(m)) Call(m, "Update");
			foreach (Coroutine c in running)
				if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy) c.Step();
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			foreach (MonoBehaviour m in live)
				if (Alive(m)) Call(m, "LateUpdate");
			// OnGUI runs once per frame here. Unity calls it once per GUI event, with at least a
			// layout pass and a repaint pass each frame, so code in OnGUI runs more often in
			// Unity.
			foreach (MonoBehaviour m in live)
				if (Alive(m)) Call(m, "OnGUI");
			// Animations advance after LateUpdate and OnGUI here. Unity samples them between
			// Update and LateUpdate, so a LateUpdate that reads an animated transform sees this
			// frame's pose in Unity but last frame's pose here.
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy && go.GetComponent(typeof(Animation)) is Animation a && a.enabled) a.Advance(Time.deltaTime);
			// Sounds play on in real time, the game paused (timeScale 0) or not.
			foreach (GameObject go in scene)
				foreach (Component c in go.components) if (c is AudioSource s) s.Advance(deltaTime);
			Input.pressed.Clear();
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			// A level load here only renames the level and destroys every root object along with
			// all coroutines, and no objects of the new scene appear. Unity would also keep
			// objects marked with DontDestroyOnLoad.
			if (Application.levelToLoad != null)
			{
				Application.level = Application.levelToLoad;
				Application.levelToLoad = null;
				foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) DestroyNow(go);
				coroutines.Clear();
			}
		}

		static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour m && m.awoken && m.enabled && !m.destroyed) list.Add(m);
			return list;
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				// Unity deactivates the object first: its scripts get OnDisable seeing it inactive, then OnDestroy.
				if (go.activeInHierarchy) { go.activeSelf = false; ActivationChanged(go); }
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.destroyed = true;
				go.transform.destroyed = true;
				scene.Remove(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (o is MonoBehaviour m)
			{
				if (m.awoken && m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable");
				if (m.awoken) Call(m, "OnDestroy");
				m.destroyed = true;
			}
			else if (!(o is Transform)) o.destroyed = true;
		}

		internal static void Awaken(MonoBehaviour m)
		{
			if (m.awoken) return;
			m.awoken = true;
			Call(m, "Awake");
			if (m.enabled) Call(m, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go)
		{
			bool on = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed)
				{
					if (on) Awaken(m);
					else if (m.awoken && m.enabled) Call(m, "OnDisable");
				}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject);
		}

		// Calls a message by name, public or not, as Unity does; an IEnumerator it returns runs as a coroutine.
		internal static bool Call(Component target, string message, params object[] args)
		{
			MethodInfo method = Find(target.GetType(), message, args.Length);
			if (method == null && args.Length > 0) { method = Find(target.GetType(), message, 0); args = new object[0]; }
			if (method == null) return false;
			object result = null;
			if (Guard(target, () => { result = method.Invoke(target, args); return true; }) && result is IEnumerator routine)
				((MonoBehaviour)target).StartCoroutine(routine);
			return true;
		}

		static MethodInfo Find(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == parameters) { found = mi; break; }
			return methods[(type, name, parameters)] = found;
		}

		internal static bool Guard(Object owner, Func<bool> step)
		{
			try { return step(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				errors.Add(owner.GetType().Name + " (" + owner.name + "): " + e.GetType().Name + ": " + e.Message);
				return false;
			}
		}

		// Entering a collider (moving into its box, or sphere) sends OnTriggerEnter to both objects,
		// and OnControllerColliderHit to the one that moved.
		internal static void Triggers(CharacterController mover, Vector3 from, Vector3 to)
		{
			// Here any enabled collider that is entered sends both OnTriggerEnter and
			// OnControllerColliderHit. Unity sends OnTriggerEnter only for trigger colliders and
			// OnControllerColliderHit only for solid ones.
			foreach (GameObject go in scene.ToArray())
			{
				if (go == mover.gameObject || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Collider col) || !col.enabled || col.destroyed || Inside(col, from) || !Inside(col, to)) continue;
					foreach (Component m in go.components.ToArray()) if (m is MonoBehaviour) Call(m, "OnTriggerEnter", mover);
					foreach (Component m in mover.gameObject.components.ToArray()) if (m is MonoBehaviour) Call(m, "OnTriggerEnter", col);
					foreach (Component m in mover.gameObject.components.ToArray()) if (m is MonoBehaviour) Call(m, "OnControllerColliderHit", new ControllerColliderHit { gameObject = go });
				}
			}
		}

		static bool Inside(Collider col, Vector3 p)
		{
			// A box here is the transform's scale around its position, ignoring rotation and any
			// collider size or center, and a sphere's radius is not scaled by the transform. Unity
			// applies all of these.
			Vector3 c = col.transform.position, half = col.transform.localScale * 0.5f;
			if (col is SphereCollider s) return Vector3.Distance(p, c) <= s.radius;
			return Math.Abs(p.x - c.x) <= Math.Abs(half.x) && Math.Abs(p.y - c.y) <= Math.Abs(half.y) && Math.Abs(p.z - c.z) <= Math.Abs(half.z);
		}

		// What loading a scene does for a script's fields: null serialised fields get a new [Serializable] instance,
		// an empty array or list, or "".
		internal static void FillSerializedFields(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object value = f.GetValue(target);
				if (value == null)
				{
					value = NewDefault(f.FieldType);
					if (value == null) continue;
					f.SetValue(target, value);
				}
				if (IsSerializableClass(f.FieldType)) FillSerializedFields(value, depth + 1);
			}
		}

		static object NewDefault(Type type)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (IsSerializableClass(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return null;
		}

		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
				&& type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			if (type.Assembly == typeof(Object).Assembly) yield break;
			// Only public fields count here; Unity also serializes non-public fields marked
			// [SerializeField].
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
		}

		// Instantiate: a GameObject is cloned with its children and its components' fields; references inside the clone
		// point into the clone, and [Serializable] data is copied.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Other objects get a shallow memberwise copy here, so their referenced data is shared
			// with the original. Unity clones a ScriptableObject through serialization, which
			// gives the clone its own copy of its [Serializable] data.
			if (!(original is GameObject) && !(original is Component))
				return original is Material mat ? mat.Copy() : (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (Transform t in Tree(copy.transform))
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToArray()) if (c is MonoBehaviour m) Awaken(m);
			return (Object)map[original];
		}

		static List<Transform> Tree(Transform root)
		{
			List<Transform> all = new List<Transform> { root };
			foreach (Transform child in root) all.AddRange(Tree(child));
			return all;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
			copy.activeSelf = source.activeSelf;
			Transform t = copy.transform, s = source.transform;
			t.localPos = s.localPos;
			t.localRot = s.localRot;
			t.localScale = s.localScale;
			t.parentTransform = parent;
			if (parent != null) parent.children.Add(t);
			map[source] = copy;
			map[s] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s) CloneTree(child.gameObject, t, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from.GetType().Assembly == typeof(Object).Assembly)
			{
				for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.Name != "owner") f.SetValue(to, f.GetValue(from));
				if (to is Animation a) { a.states = new List<AnimationState>(); a.current = null; }
				return;
			}
			foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || depth > 7) return value;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (!IsSerializableClass(value.GetType())) return value;
			object data = Activator.CreateInstance(value.GetType(), true);
			foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(data, CopyValue(f.GetValue(value), map, depth + 1));
			return data;
		}
	}
}
