// Stand-in for the Unity engine's object model (not Unity's code): objects, game objects, components, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int s_NextId;
		int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object _other) { return _other is Object o ? this == o : _other == null && IsNull(this); }
		public override int GetHashCode() { return m_Id; }

		static bool IsNull(Object _o) { return ReferenceEquals(_o, null) || _o.m_Destroyed; }
		public static bool operator ==(Object _a, Object _b)
		{
			bool an = IsNull(_a), bn = IsNull(_b);
			if (an || bn) return an && bn;
			return ReferenceEquals(_a, _b);
		}
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public static implicit operator bool(Object _o) { return !IsNull(_o); }

		public static void Destroy(Object _o)
		{
			if (IsNull(_o)) return;
			Engine.ScheduleDestroy(_o);
		}
		public static void DestroyImmediate(Object _o) { if (!IsNull(_o)) Engine.DestroyNow(_o); }
		public static void DontDestroyOnLoad(Object _o)
		{
			GameObject go = _o as GameObject ?? (_o as Component)?.gameObject;
			// Any object or component is accepted here. The stub walks up to the root and marks
			// it, while Unity applies DontDestroyOnLoad only to root objects and warns otherwise.
			if (go != null) { Transform t = go.transform; while (t.m_Parent != null) t = t.m_Parent; t.gameObject.m_DontDestroy = true; }
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.AllObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.Where(c => !c.m_Destroyed).Prepend<Object>(go)).OfType<T>().ToArray();
		}

		public static T Instantiate<T>(T _original) where T : Object { return (T)Cloner.Clone(_original, null, null); }
		public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return (T)Cloner.Clone(_original, _parent, null); }

		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.m_Destroyed = false; o.m_Id = ++s_NextId; return o; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		readonly RectTransform m_Transform;

		public GameObject(string _name)
		{
			name = _name;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public string tag { get; set; } = "Untagged";
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
				return !m_Destroyed;
			}
		}

		public void SetActive(bool _value)
		{
			if (_value == m_ActiveSelf) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = _value;
			bool now = activeInHierarchy;
			if (was != now) Engine.Propagate(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type _type)
		{
			if (typeof(Transform).IsAssignableFrom(_type)) return m_Transform;
			var c = (Component)Activator.CreateInstance(_type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.Activate(mb);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool _includeInactive)
		{
			T found = GetComponentsInChildren<T>(_includeInactive).FirstOrDefault();
			// If no active object holds a match, the stub also searches inactive ones. A component
			// on an inactive child can then be returned, where Unity's GetComponentInChildren()
			// returns null.
			if (found == null && !_includeInactive) found = GetComponentsInChildren<T>(true).FirstOrDefault();
			return found;
		}
		public T[] GetComponentsInChildren<T>(bool _includeInactive)
		{
			var list = new List<T>();
			Collect(m_Transform, list, _includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform _t, List<T> _list, bool _inactive)
		{
			if (!_inactive && !_t.gameObject.activeInHierarchy) return;
			_list.AddRange(_t.gameObject.GetComponents<T>());
			foreach (Transform c in _t.m_Children.ToArray()) Collect(c, _list, _inactive);
		}

		public void SendMessage(string _method, SendMessageOptions _options) { Engine.Send(this, _method, false, null, _options); }
		public void SendMessage(string _method, object _value, SendMessageOptions _options) { Engine.Send(this, _method, true, _value, _options); }

	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive) { return m_GameObject.GetComponentsInChildren<T>(_includeInactive); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
				{
					if (value) Engine.Activate(mb); else Engine.Deactivate(mb);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_EnableCalled;

		public static void print(object _message) { Debug.Log(_message); }

		public Coroutine StartCoroutine(IEnumerator _routine) { return Engine.StartCoroutine(this, _routine); }
		public void StopCoroutine(IEnumerator _routine) { Engine.StopCoroutines(this, c => c.m_Root == _routine); }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public Vector3 position
		{
			// World position is only the sum of the local positions up the parent chain. Parent
			// scale and rotation are ignored, unlike in Unity's Transform.
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Transform parent { get { return m_Parent; } }

		public void SetParent(Transform _parent, bool _worldPositionStays)
		{
			if (ReferenceEquals(_parent, m_Parent)) return;
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			SetParentRaw(_parent);
			if (_worldPositionStays) position = world;
			bool now = gameObject.activeInHierarchy;
			if (was != now) Engine.Propagate(gameObject, now);
		}
		internal void SetParentRaw(Transform _parent)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = _parent;
			_parent?.m_Children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
	}

	public class YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float _seconds) { m_Seconds = _seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_LastFrame = -1;
		internal bool m_Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
		internal void Finish() { m_Done = true; }
	}
}
