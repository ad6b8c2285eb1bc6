// Stand-in for the Unity engine's built-in components and assets (not Unity's code): animator, 2D colliders, renderers, audio, canvas, camera, textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorEvent
	{
		public string trigger;
		public float seconds;
		public string method;
		/// <summary>The event's one optional argument (an int or string), passed on with SendMessage.</summary>
		public object argument;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		readonly List<KeyValuePair<float, AnimatorEvent>> m_Pending = new List<KeyValuePair<float, AnimatorEvent>>();
		[SerializeField] List<AnimatorEvent> m_Events = new List<AnimatorEvent>();

		/// <summary>After SetTrigger(_trigger), waits _seconds of game time, then SendMessage(_method[, _argument]) to this object.</summary>
		public void AddEvent(string _trigger, float _seconds, string _method, object _argument = null) { m_Events.Add(new AnimatorEvent { trigger = _trigger, seconds = _seconds, method = _method, argument = _argument }); }

		public void SetTrigger(string _name)
		{
			// Unlike Unity, no animation state machine runs: the trigger only schedules the events
			// added with AddEvent whose trigger matches, and it is not kept as a parameter.
			foreach (AnimatorEvent e in m_Events.Where(e => e.trigger == _name))
				m_Pending.Add(new KeyValuePair<float, AnimatorEvent>(Time.time + e.seconds, e));
		}
		public void SetBool(string _name, bool _v) { m_Params[_name] = _v; }

		internal void Tick()
		{
			if (!enabled) { m_Pending.Clear(); return; }
			var due = m_Pending.Where(p => p.Key <= Time.time + 1e-4f).ToList();
			foreach (var p in due)
			{
				m_Pending.Remove(p);
				if (m_Destroyed || !gameObject.activeInHierarchy) continue;
				if (p.Value.argument == null) gameObject.SendMessage(p.Value.method, SendMessageOptions.DontRequireReceiver);
				else gameObject.SendMessage(p.Value.method, p.Value.argument, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Collider2D : Behaviour
	{
		[field: SerializeField] public bool isTrigger { get; set; }
		internal virtual Vector2 Size { get { return Vector2.zero; } }
		internal bool Overlaps(Collider2D _o)
		{
			Vector2 a = transform.position, b = _o.transform.position;
			Vector2 sa = Size, sb = _o.Size;
			// Only axis-aligned boxes are compared; rotation is ignored, unlike Unity.
			return Math.Abs(a.x - b.x) * 2f < sa.x + sb.x && Math.Abs(a.y - b.y) * 2f < sa.y + sb.y;
		}
	}

	/// <summary>Box centred on transform.position, size in world units; scale is not applied.</summary>
	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 size { get; set; } = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public class Renderer : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string _name) { name = _name; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Plays no sound; it only logs the clip name.
		/// </summary>
		public void PlayOneShot(AudioClip _clip) { Engine.Log("Sound " + (_clip == null ? "(none)" : _clip.name)); }
	}

	public class Canvas : Behaviour
	{
		[field: SerializeField] public bool overrideSorting { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		[field: SerializeField] public float alpha { get; set; } = 1f;
		[field: SerializeField] public bool blocksRaycasts { get; set; } = true;
	}

	/// <summary>A 2D camera: world = screen / 100.</summary>
	public class Camera : Behaviour
	{
		static Camera s_Main;
		public static Camera main
		{
			get
			{
				// Creates a camera when none exists, unlike Unity, which gives null when no
				// enabled camera is tagged MainCamera.
				if (s_Main == null)
				{
					var go = new GameObject("Main Camera") { tag = "MainCamera" };
					s_Main = go.AddComponent<Camera>();
				}
				return s_Main;
			}
		}
		/// <summary>
		/// The z of _p and the camera's own position are ignored, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 _p) { return new Vector3(_p.x / 100f, _p.y / 100f, 0f); }
	}

	public class Material : Object { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int _width, int _height) { width = _width; height = _height; }
		/// <summary>Takes width and height from a PNG header; other data leaves them as they are.</summary>
		internal void LoadImage(byte[] _d)
		{
			if (_d == null || _d.Length < 24 || _d[0] != 0x89 || _d[1] != 'P' || _d[2] != 'N' || _d[3] != 'G') return;
			width = (_d[16] << 24) | (_d[17] << 16) | (_d[18] << 8) | _d[19];
			height = (_d[20] << 24) | (_d[21] << 16) | (_d[22] << 8) | _d[23];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Sprite() { }
		public Sprite(string _name) { name = _name; }
		public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot) { return new Sprite { texture = _texture, name = _texture?.name ?? "" }; }
	}

	public class TextAsset : Object
	{
		internal TextAsset(string _text) { text = _text; }
		public string text { get; private set; }
	}

	/// <summary>Loads text assets from Resources/ beside the running program (AppContext.BaseDirectory).</summary>
	public static class Resources
	{
		public static T Load<T>(string _path) where T : Object
		{
			// Any type other than TextAsset gives null, unlike Unity, which loads other asset
			// types too.
			if (typeof(T) != typeof(TextAsset)) return null;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", _path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) } as T;
		}
	}
}
