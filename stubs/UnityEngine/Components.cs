// Stand-in for the Unity 4 engine (UnityEngine.dll): the built-in components and assets the game's scripts call.
// They keep the state the scripts set and read; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum SkinQuality { Auto = 0, Bone1 = 1 }

	// Every clip is one second long; the playing state's time runs with the frames. A Once clip stops and rewinds at its end;
	// a Loop or ClampForever clip plays on, its normalizedTime counting past 1 (1.5 is half way through the second loop).
	// Play (and CrossFade) stops and rewinds the other playing states, as Stop does.
	public sealed class AnimationState : TrackedReference
	{
		internal float time;
		internal bool playing;

		public string name { get; set; }
		public float speed { get; set; } = 1;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; } = WrapMode.Once;

		public float normalizedTime
		{
			get { return time; }
			set { time = value; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> states = new List<AnimationState>();
		internal AnimationState current;
		WrapMode wrap = WrapMode.Once;

		// Setting it sets every state's wrap mode too, as Unity does.
		public WrapMode wrapMode
		{
			get { return wrap; }
			set { wrap = value; foreach (AnimationState s in states) s.wrapMode = value; }
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState { name = name, wrapMode = wrapMode });
				return s;
			}
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			current = this[animation];
			foreach (AnimationState s in states)
			{
				if (s.playing && s != current) s.time = 0;
				s.playing = s == current;
				s.weight = s == current ? 1 : 0;
			}
			current.time = 0;
			return true;
		}

		public void CrossFade(string animation)
		{
			if (current != null && current.name == animation && current.playing) return;
			Play(animation);
		}

		public void Rewind(string name) { this[name].time = 0; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal void Advance(float deltaTime)
		{
			if (current == null || !current.playing) return;
			current.time += deltaTime * current.speed;
			if (current.time >= 1 && current.wrapMode == WrapMode.Once) { current.playing = false; current.weight = 0; current.time = 0; }
		}
	}

	// The host gives a clip its length in seconds (PlayerLoop.Clip); a blank placeholder never ends.
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; } = float.PositiveInfinity;
	}

	// A playing source stops once its clip has played.
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float played;

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return playing; } }
		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;

		public void Play() { playing = clip != null; played = 0; }
		public void Stop() { playing = false; }

		internal void Advance(float deltaTime)
		{
			if (playing && (clip == null || (played += deltaTime) >= clip.length)) playing = false;
		}
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.GetComponent(typeof(Camera)) is Camera c && c.enabled) return c;
				return null;
			}
		}

		// Only set while a camera renders, which scripts never see.
		public static Camera current { get { return null; } }

		// A 60 degree perspective camera looking along its forward axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(Math.PI / 6);
			float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1)));
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class SphereCollider : Collider
	{
		internal float radius = 0.5f;
	}

	// Moves its transform; the ground is the plane y = 0. Entering another collider sends OnTriggerEnter both ways.
	public sealed class CharacterController : Collider
	{
		Vector3 moved;

		public Vector3 center { get; set; }
		public bool detectCollisions { get; set; } = true;
		public float height { get; set; } = 2;
		public float radius { get; set; } = 0.5f;
		public float slopeLimit { get; set; } = 45;
		public float stepOffset { get; set; } = 0.3f;
		public bool isGrounded { get { return transform.position.y <= 0.001f; } }
		public Vector3 velocity { get { return Time.deltaTime > 0 ? moved / Time.deltaTime : Vector3.zero; } }

		public bool SimpleMove(Vector3 speed)
		{
			Move(new Vector3(speed.x, -9.81f, speed.z) * Time.deltaTime);
			return isGrounded;
		}

		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			if (to.y < 0) to.y = 0;
			transform.position = to;
			moved = to - from;
			PlayerLoop.Triggers(this, from, to);
		}
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject { get; internal set; }
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			if (!(this is GUITexture t)) return false;
			Vector3 p = transform.position;
			Rect r = t.pixelInset;
			return new Rect(p.x * Screen.width + r.x, p.y * Screen.height + r.y, r.width, r.height).Contains(screenPosition.x, screenPosition.y);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
	}

	public sealed class GUIText : GUIElement
	{
		Material textMaterial;

		public Font font { get; set; }
		public Material material { get { return textMaterial ?? (textMaterial = new Material()); } set { textMaterial = value; } }
		public Vector2 pixelOffset { get; set; }
		public string text { get; set; } = "";
	}

	public sealed class GUILayer : Behaviour { }

	// material gives the renderer its own copy of the shared material on first use, as Unity does;
	// setting it sets the shared material, whose copy is made when it is next read.
	public class Renderer : Component
	{
		Material shared;
		bool ownMaterial;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return shared ?? (shared = new Material()); } set { shared = value; ownMaterial = false; } }

		public Material material
		{
			get
			{
				if (!ownMaterial) { shared = sharedMaterial.Copy(); ownMaterial = true; }
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public sealed class Rigidbody : Component { }

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		internal bool instance;

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
		public Shader shader { get; set; } = Shader.Find("Diffuse");

		public bool HasProperty(string propertyName)
		{
			return propertyName == "_Color" || propertyName == "_MainTex" || properties.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color)
		{
			if (propertyName == "_Color") this.color = color; else properties[propertyName] = color;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex") mainTexture = texture; else properties[propertyName] = texture;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			if (propertyName == "_MainTex") mainTextureOffset = offset; else properties[propertyName + "_Offset"] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			if (propertyName == "_MainTex") mainTextureScale = scale; else properties[propertyName + "_Scale"] = scale;
		}

		internal Material Copy()
		{
			Material m = (Material)MemberwiseClone();
			m.properties = new Dictionary<string, object>(properties);
			m.instance = true;
			return m;
		}
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public int anisoLevel { get; set; } = 1;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public sealed class Texture2D : Texture { }

	// A blank placeholder movie: it has no frames, so it is over as soon as it is played.
	public sealed class MovieTexture : Texture
	{
		public bool isPlaying { get { return false; } }

		public void Play() { }
	}

	public sealed class Font : Object
	{
		public Material material { get; set; } = new Material();
	}

	public sealed class GUISkin : ScriptableObject { }
}
