// Stand-in for the Unity engine's player loop (not Unity's code): frames, messages, coroutines, triggers, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances game time by exactly one thirtieth of a second, unlike Unity, where
		/// frame time follows the real clock.
		/// </summary>
		const float FrameTime = 1f / 30f;
		internal static readonly List<Action<float>> FrameHooks = new List<Action<float>>();
		/// <summary>Called by Reset, so other stand-ins can clear their own state.</summary>
		internal static readonly List<Action> ResetHooks = new List<Action>();
		public static bool QuitRequested;
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Exceptions thrown by game code inside messages and coroutines (logged, then kept here).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		static int FrameCount;
		static bool InFrame;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<Action> s_NextFrame = new List<Action>();
		static Dictionary<long, Collider2D[]> s_Contacts = new Dictionary<long, Collider2D[]>();

		public static IEnumerable<GameObject> AllObjects { get { return s_Objects.Where(g => !g.m_Destroyed).ToList(); } }

		internal static void Register(GameObject _go) { s_Objects.Add(_go); }
		internal static void NextFrame(Action _a) { s_NextFrame.Add(_a); }

		public static void Step(float _seconds)
		{
			int n = (int)Math.Ceiling(_seconds / FrameTime - 1e-4);
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		public static void Frame()
		{
			InFrame = true;
			FrameCount++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			var next = s_NextFrame.ToList(); s_NextFrame.Clear();
			foreach (Action a in next) Guard(a);

			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (!mb.m_Started && mb.m_Awoken && IsRunning(mb))
				{
					mb.m_Started = true;
					object r = Invoke(mb, "Start", false, null);
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
			}
			var running = LiveBehaviours().Where(m => m.m_Started).ToList();
			foreach (MonoBehaviour mb in running) if (IsRunning(mb)) Invoke(mb, "Update", false, null);
			RunCoroutines();
			foreach (Action<float> h in FrameHooks.ToList()) Guard(() => h(Time.deltaTime));
			// Trigger messages come after Update and coroutines here, whereas Unity runs physics
			// and its trigger callbacks before Update.
			TriggerPass();
			foreach (Animator an in LiveComponents<Animator>()) an.Tick();

			var pend = s_PendingDestroy.ToList(); s_PendingDestroy.Clear();
			foreach (Object o in pend) if (!o.m_Destroyed) DestroyNow(o);
			Input.EndFrame();
			InFrame = false;
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToList()) if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear(); s_NextFrame.Clear(); s_Contacts.Clear();
			Errors.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.EndFrame();
			UnityEngine.SceneManagement.SceneManager.s_Active = "";
			UnityEngine.EventSystems.EventSystem.PointerOverUI = false;
			UnityEngine.Purchasing.UnityPurchasing.SetPaysForTest(false);
			foreach (Action a in ResetHooks.ToList()) a();
		}

		static bool IsRunning(MonoBehaviour _mb) { return !_mb.m_Destroyed && _mb.enabled && _mb.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> LiveBehaviours() { return LiveComponents<MonoBehaviour>(); }
		internal static List<T> LiveComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject go in s_Objects.ToList())
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToList()) if (c is T t && !c.m_Destroyed) list.Add(t);
			return list;
		}

		internal static void Guard(Action _a)
		{
			try { _a(); }
			catch (Exception ex) { Report(ex); }
		}
		static void Report(Exception _ex)
		{
			if (_ex is TargetInvocationException tie && tie.InnerException != null) _ex = tie.InnerException;
			Errors.Add(_ex);
			Log("Exception: " + _ex);
		}

		#region Messages
		static readonly Dictionary<(Type, string, Type, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, Type, bool), MethodInfo>();

		static MethodInfo Find(Type _t, string _name, bool _hasArg, Type _argType)
		{
			var key = (_t, _name, _argType, _hasArg);
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo zero = null, one = null;
			for (Type t = _t; t != null && one == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != _name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && zero == null) zero = m;
					else if (ps.Length == 1 && _hasArg && one == null)
					{
						Type pt = ps[0].ParameterType;
						if (_argType == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsAssignableFrom(_argType) || IsNumeric(pt) && IsNumeric(_argType)) one = m;
					}
				}
			}
			found = one ?? zero;
			s_Methods[key] = found;
			return found;
		}
		static bool IsNumeric(Type _t) { return _t == typeof(int) || _t == typeof(float) || _t == typeof(double) || _t == typeof(long); }

		/// <summary>Calls a method by name (any visibility) on one object; exceptions are logged. Returns its result.</summary>
		internal static object Invoke(object _target, string _name, bool _hasArg, object _arg)
		{
			MethodInfo m = Find(_target.GetType(), _name, _hasArg, _arg?.GetType());
			if (m == null) return null;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { _arg != null && IsNumeric(_arg.GetType()) ? Convert.ChangeType(_arg, m.GetParameters()[0].ParameterType) : _arg };
				return m.Invoke(m.IsStatic ? null : _target, args);
			}
			catch (Exception ex) { Report(ex); return null; }
		}

		internal static void Send(GameObject _go, string _method, bool _hasArg, object _arg, SendMessageOptions _options)
		{
			bool any = false;
			foreach (MonoBehaviour mb in _go.m_Components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.m_Destroyed || Find(mb.GetType(), _method, _hasArg, _arg?.GetType()) == null) continue;
				any = true;
				Invoke(mb, _method, _hasArg, _arg);
			}
			if (!any && _options == SendMessageOptions.RequireReceiver) Log("Error: SendMessage " + _method + " has no receiver!");
		}
		#endregion

		#region Activation and destruction
		internal static void Activate(MonoBehaviour _mb)
		{
			if (_mb.m_Destroyed) return;
			if (!_mb.m_Awoken) { _mb.m_Awoken = true; Invoke(_mb, "Awake", false, null); }
			if (_mb.enabled && !_mb.m_EnableCalled && !_mb.m_Destroyed && _mb.gameObject.activeInHierarchy) { _mb.m_EnableCalled = true; Invoke(_mb, "OnEnable", false, null); }
		}
		internal static void Deactivate(MonoBehaviour _mb)
		{
			if (!_mb.m_EnableCalled) return;
			_mb.m_EnableCalled = false;
			Invoke(_mb, "OnDisable", false, null);
		}
		internal static void Propagate(GameObject _go, bool _active)
		{
			foreach (MonoBehaviour mb in _go.m_Components.OfType<MonoBehaviour>().ToList())
			{
				if (_active) { if (_go.activeInHierarchy) Activate(mb); }
				else { Deactivate(mb); StopCoroutines(mb, c => true); }
			}
			foreach (Transform c in _go.transform.m_Children.ToList())
				if (c.gameObject.m_ActiveSelf && !c.gameObject.m_Destroyed) Propagate(c.gameObject, _active);
		}

		internal static void ScheduleDestroy(Object _o)
		{
			// Outside Frame the object is destroyed at once, whereas Unity's Destroy always waits
			// until the end of the current frame.
			if (InFrame) s_PendingDestroy.Add(_o);
			else DestroyNow(_o);
		}

		internal static void DestroyNow(Object _o)
		{
			if (_o.m_Destroyed) return;
			// Destroying a Transform here destroys its whole game object, whereas Unity refuses to
			// destroy a Transform component and logs an error.
			if (_o is GameObject go)
			{
				if (go.activeInHierarchy) Propagate(go, false);
				DestroyTree(go);
				go.transform.SetParentRaw(null);
			}
			else if (_o is Transform t) DestroyNow(t.gameObject);
			else if (_o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Deactivate(mb);
					StopCoroutines(mb, x => true);
					if (mb.m_Awoken) Invoke(mb, "OnDestroy", false, null);
				}
				c.m_Destroyed = true;
				c.gameObject?.m_Components.Remove(c);
			}
			else _o.m_Destroyed = true;
		}
		static void DestroyTree(GameObject _go)
		{
			foreach (Transform c in _go.transform.m_Children.ToList()) DestroyTree(c.gameObject);
			foreach (Component c in _go.m_Components.ToList())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, x => true);
					if (mb.m_Awoken) Invoke(mb, "OnDestroy", false, null);
				}
				c.m_Destroyed = true;
			}
			_go.m_Destroyed = true;
			s_Objects.Remove(_go);
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			var co = new Coroutine { m_Owner = _owner, m_Root = _routine };
			if (_routine == null) { co.m_Done = true; return co; }
			if (!_owner.gameObject.activeInHierarchy)
			{
				Log("Error: Coroutine couldn't be started because the game object '" + _owner.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			co.m_Stack.Push(_routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour _owner, Func<Coroutine, bool> _match)
		{
			foreach (Coroutine c in s_Coroutines.Where(c => c.m_Owner == (object)_owner && _match(c)).ToList()) { c.m_Done = true; s_Coroutines.Remove(c); }
		}

		static void Advance(Coroutine _co)
		{
			_co.m_LastFrame = FrameCount;
			while (!_co.m_Done)
			{
				if (_co.m_Stack.Count == 0) { Finish(_co); return; }
				IEnumerator top = _co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Report(ex); Finish(_co); return; }
				if (_co.m_Done) return;
				if (!moved) { _co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { _co.m_Stack.Push(nested); continue; }
				_co.m_Wait = y;
				if (y is WaitForSeconds w) _co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}
		static void Finish(Coroutine _co) { _co.m_Done = true; s_Coroutines.Remove(_co); }

		static bool Ready(Coroutine _co)
		{
			object w = _co.m_Wait;
			if (w is WaitForSeconds) return Time.time + 1e-4f >= _co.m_WaitUntil;
			if (w is Coroutine other) return other.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			// Any other yielded value resumes on the next frame, whereas Unity resumes
			// WaitForEndOfFrame later in the same frame.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToList())
			{
				if (co.m_Done || co.m_LastFrame == FrameCount) continue;
				MonoBehaviour mb = co.m_Owner;
				if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) { Finish(co); continue; }
				bool ready;
				try { ready = Ready(co); } catch (Exception ex) { Report(ex); ready = true; }
				if (ready) Advance(co);
			}
		}
		#endregion

		#region Triggers
		static void TriggerPass()
		{
			// Every overlapping pair of enabled colliders on different game objects is reported,
			// even when neither sets isTrigger and no Rigidbody2D is present, both of which Unity
			// requires for trigger messages.
			var cols = LiveComponents<Collider2D>().Where(c => c.enabled).ToList();
			var now = new Dictionary<long, Collider2D[]>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					long key = Key(a, b);
					now[key] = new[] { a, b };
				}
			foreach (var p in now)
			{
				string msg = s_Contacts.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Tell(p.Value[0], p.Value[1], msg);
				Tell(p.Value[1], p.Value[0], msg);
			}
			foreach (var p in s_Contacts)
			{
				if (now.ContainsKey(p.Key)) continue;
				Tell(p.Value[0], p.Value[1], "OnTriggerExit2D");
				Tell(p.Value[1], p.Value[0], "OnTriggerExit2D");
			}
			s_Contacts = now;
		}
		static long Key(Collider2D _a, Collider2D _b)
		{
			long x = _a.GetInstanceID(), y = _b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}
		static void Tell(Collider2D _to, Collider2D _other, string _msg)
		{
			if (_to.m_Destroyed || _to.gameObject == null || !_to.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour mb in _to.gameObject.m_Components.OfType<MonoBehaviour>().ToList())
				if (!mb.m_Destroyed && Find(mb.GetType(), _msg, true, _other.GetType()) != null) Invoke(mb, _msg, true, _other);
		}
		#endregion
	}

	/// <summary>Instantiate: copies a game object tree with its components; serialized fields are copied and
	/// references to objects inside the tree point to the copy's own objects.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object _original, Transform _parent, Vector3? _position)
		{
			if (_original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = _original as GameObject ?? (_original as Component)?.gameObject;
			if (root == null) { Object copy = _original.ShallowCopy(); copy.name = _original.name + "(Clone)"; return copy; }

			var map = new Dictionary<Object, Object>();
			GameObject cloneRoot = CloneTree(root, map);
			foreach (var p in map.ToList())
				if (p.Key is Component src) CopyFields(src, p.Value, map, 0);
			cloneRoot.name = root.name + "(Clone)";
			cloneRoot.m_ActiveSelf = root.m_ActiveSelf;
			if (_parent != null) cloneRoot.transform.SetParentRaw(_parent);
			if (_position.HasValue) cloneRoot.transform.position = _position.Value;
			if (cloneRoot.activeInHierarchy) Engine.Propagate(cloneRoot, true);
			return map[_original];
		}

		static GameObject CloneTree(GameObject _src, Dictionary<Object, Object> _map)
		{
			var go = new GameObject(_src.name) { tag = _src.tag };
			_map[_src] = go;
			foreach (Component c in _src.m_Components)
			{
				if (c.m_Destroyed) continue;
				if (c is Transform) { _map[c] = go.transform; continue; }
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				go.m_Components.Add(nc);
				_map[c] = nc;
			}
			foreach (Transform child in _src.transform.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, _map);
				cc.m_ActiveSelf = child.gameObject.m_ActiveSelf;
				cc.transform.SetParentRaw(go.transform);
			}
			go.m_ActiveSelf = false;
			return go;
		}

		internal static bool IsSerialized(FieldInfo _f)
		{
			return !_f.IsStatic && !_f.IsInitOnly && !_f.IsNotSerialized && !_f.IsLiteral
				&& (_f.IsPublic || _f.IsDefined(typeof(SerializeField), true));
		}

		static void CopyFields(object _src, object _dst, Dictionary<Object, Object> _map, int _depth)
		{
			for (Type t = _src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f) && TryCopy(f.GetValue(_src), f.FieldType, _map, _depth, out object v)) f.SetValue(_dst, v);
		}

		static bool TryCopy(object _v, Type _declared, Dictionary<Object, Object> _map, int _depth, out object _result)
		{
			_result = _v;
			if (typeof(Delegate).IsAssignableFrom(_declared)) return false;
			if (_v == null) return _declared.IsValueType || typeof(Object).IsAssignableFrom(_declared) || _declared == typeof(string);
			if (_v is Object o) { if (_map.TryGetValue(o, out Object m)) _result = m; return true; }
			Type vt = _v.GetType();
			if (vt.IsValueType || _v is string) return true;
			// A UnityEvent is copied as a new empty event, so its persistent listeners are lost,
			// unlike Unity's Instantiate, which copies them.
			if (_v is UnityEngine.Events.UnityEvent) { _result = Activator.CreateInstance(vt, true); return true; }
			if (_depth > 8) return false;
			if (_v is Array arr)
			{
				var na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) if (TryCopy(arr.GetValue(i), vt.GetElementType(), _map, _depth + 1, out object e)) na.SetValue(e, i);
				_result = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)_v) nl.Add(TryCopy(e, et, _map, _depth + 1, out object ne) ? ne : null);
				_result = nl;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.IsGenericType && !(_v is IEnumerable))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(n, null);
				CopyFields(_v, n, _map, _depth + 1);
				_result = n;
				return true;
			}
			return false;
		}
	}

	/// <summary>Fills an object's empty scene references the way a scene file would.</summary>
	public static class SceneRefs
	{
		static readonly Type[] s_ChildTypes =
		{
			typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Text),
			typeof(UnityEngine.UI.Image), typeof(CanvasGroup), typeof(UnityEngine.UI.Toggle), typeof(UnityEngine.UI.InputField),
			typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(Canvas), typeof(BoxCollider2D)
		};

		public static void Fill(object _component) { Fill(_component, (_component as Component)?.gameObject, 0); }

		static void Fill(object _obj, GameObject _owner, int _depth)
		{
			if (_obj == null || _depth > 6) return;
			for (Type t = _obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(f)) continue;
					object v = f.GetValue(_obj);
					Type ft = f.FieldType;
					if (s_ChildTypes.Contains(ft))
					{
						if (v is Object uo && uo) continue;
						f.SetValue(_obj, MakeChild(ft, f.Name, _owner));
					}
					else if (ft == typeof(Sprite) || ft == typeof(Material) || ft == typeof(AudioClip))
					{
						if (v is Object uo && uo) continue;
						var o = (Object)Activator.CreateInstance(ft, true);
						o.name = f.Name;
						f.SetValue(_obj, o);
					}
					else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(IEnumerable).IsAssignableFrom(ft)
						&& ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsAbstract)
					{
						if (v == null)
						{
							ConstructorInfo ctor = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
							if (ctor == null) continue;
							v = ctor.Invoke(null);
							f.SetValue(_obj, v);
						}
						Fill(v, _owner, _depth + 1);
					}
				}
		}

		static object MakeChild(Type _t, string _name, GameObject _owner)
		{
			var go = new GameObject(_name);
			if (_owner != null) go.transform.SetParent(_owner.transform, false);
			if (_t == typeof(GameObject)) return go;
			if (typeof(Transform).IsAssignableFrom(_t)) return go.transform;
			if (_t == typeof(UnityEngine.UI.Button) || _t == typeof(UnityEngine.UI.Toggle) || _t == typeof(UnityEngine.UI.InputField))
			{
				var img = go.AddComponent<UnityEngine.UI.Image>();
				var label = new GameObject("Text");
				label.transform.SetParent(go.transform, false);
				label.AddComponent<UnityEngine.UI.Text>();
				var sel = (UnityEngine.UI.Selectable)go.AddComponent(_t);
				sel.targetGraphic = img;
				return sel;
			}
			return go.AddComponent(_t);
		}
	}
}
