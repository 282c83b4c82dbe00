// Stand-in for the Unity 4 engine (UnityEngine.dll): objects, components and scripts as the game's scripts call them.
// The scene they live in and the frame loop that drives them are in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public string name
		{
			get { return this is Component c && c.gameObject is GameObject go ? go.objectName : objectName; }
			set { if (this is Component c && c.gameObject is GameObject go) go.objectName = value; else objectName = value; }
		}

		// Unity refuses to destroy an asset: here a material that is no renderer's (or Instantiate's) copy.
		public static void Destroy(Object obj)
		{
			if (obj is Material m && !m.instance) return;
			if (obj != null && !PlayerLoop.pendingDestroy.Contains(obj)) PlayerLoop.pendingDestroy.Add(obj);
		}

		public static Object Instantiate(Object original)
		{
			return PlayerLoop.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return PlayerLoop.Clone(original, position, rotation);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
			return xNull || yNull ? xNull == yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return exists != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Only the name is returned here; Unity's ToString also adds the type name in brackets
		/// after it.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			if (!prefab) PlayerLoop.scene.Add(this);
			AddComponent(typeof(Transform));
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set
			{
				if (activeSelf == value) return;
				activeSelf = value;
				PlayerLoop.ActivationChanged(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
			active = state;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent need in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.type) == null) AddComponent(need.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			PlayerLoop.FillSerializedFields(c, 0);
			components.Add(c);
			if (c is MonoBehaviour m && !isPrefab && activeInHierarchy) PlayerLoop.Awaken(m);
			return c;
		}

		internal T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) received |= PlayerLoop.Call(c, methodName, value);
			if (!received) PlayerLoop.errors.Add("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// "A/B" walks down from the root object A; a leading "/" ("/A") also asks for a root object.
			string[] path = name.TrimStart('/').Split('/');
			bool fromRoot = path.Length > 1 || name.StartsWith("/");
			foreach (GameObject go in PlayerLoop.scene)
			{
				if (go.name != path[0] || !go.activeInHierarchy || (fromRoot && go.transform.parent != null)) continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++)
					t = t.children.Find(ch => ch.name == path[i] && ch.gameObject.activeInHierarchy);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public Component GetComponent(string type)
		{
			return owner.components.Find(c => c.GetType().Name == type && !c.destroyed);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				// Only turning a script off sends a message in this stub; Unity also calls
				// OnEnable when a script on an active object is turned back on, which never
				// happens here.
				if (!value && this is MonoBehaviour && owner.activeInHierarchy) PlayerLoop.Call(this, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		// Sets the parent, keeping the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				// localScale is left unchanged on reparenting, while Unity also adjusts it so the
				// world scale stays the same.
				rotation = r;
			}
		}

		public Vector3 position
		{
			// Parent scale is ignored on both get and set, so only the parents' position and
			// rotation reach the child; Unity's position also applies each parent's localScale.
			get { return parentTransform == null ? localPos : parentTransform.position + Quaternion.Mul(parentTransform.rotation, localPos); }
			set { localPos = parentTransform == null ? value : Quaternion.Mul(Inverse(parentTransform.rotation), value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : Quaternion.Mul(parentTransform.rotation, localRot); }
			set { localRot = parentTransform == null ? value : Quaternion.Mul(Inverse(parentTransform.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return Quaternion.Mul(rotation, Vector3.forward); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public void LookAt(Transform target) { if (target != null) LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRot = Quaternion.Mul(localRot, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
		}

		public Vector3 TransformDirection(Vector3 direction) { return Quaternion.Mul(rotation, direction); }
		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction { }

	// A running coroutine: resumed by the frame loop after Update.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		float resumeAt;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			if (done || Time.time < resumeAt || (waitFor != null && !waitFor.done)) return;
			waitFor = null;
			if (!PlayerLoop.Guard(owner, () => routine.MoveNext())) { done = true; return; }
			object current = routine.Current;
			if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			else if (current is Coroutine c) waitFor = c;
			else if (current is IEnumerator e) waitFor = owner.StartCoroutine(e);
		}
	}

	public class TrackedReference
	{
		public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
		public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
