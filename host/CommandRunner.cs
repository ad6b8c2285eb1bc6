// Scripted input for the host: one command a line, standing in for the player's screen and fingers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Quanenex.Host
{
	/// <summary>
	/// Runs commands: screen, click PATH, tap PATH, drag PATH [TARGET], type PATH TEXT, toggle PATH,
	/// touch X Y, wait SECONDS, quit. PATH is object names joined by '/', matched against the end of
	/// the full path; paths with spaces may be quoted.
	/// </summary>
	public class CommandRunner
	{
		const int FramesAfterCommand = 3;
		public bool QuitRequested { get; private set; }

		public string Run(string _line)
		{
			List<string> _args = Split(_line ?? "");
			if (_args.Count == 0 || _args[0].StartsWith("#"))
			{
				return "";
			}
			string _rest = _args.Count > 1 ? string.Join(" ", _args.Skip(1)) : "";
			try
			{
				return Do(_args[0].ToLowerInvariant(), _args, _rest);
			}
			catch (Exception ex)
			{
				return "Exception: " + (ex.InnerException ?? ex).GetType().Name + ": " + (ex.InnerException ?? ex).Message;
			}
		}

		string Do(string _cmd, List<string> _args, string _rest)
		{
			switch (_cmd)
			{
				case "screen":
					return Screen();
				case "wait":
					Engine.Step(float.Parse(_rest, CultureInfo.InvariantCulture));
					return "";
				case "quit":
					QuitRequested = true;
					return "";
				case "touch":
					Vector2 _p = new Vector2(float.Parse(_args[1], CultureInfo.InvariantCulture), float.Parse(_args[2], CultureInfo.InvariantCulture));
					Input.mousePosition = _p;
					Input.SetTouch(_p);
					return Frames("");
				case "click":
					{
						Button b = Find<Button>(_rest, true);
						if (b == null)
						{
							return "no active button " + _rest;
						}
						if (!Interactable(b))
						{
							return "button " + Path(b.transform) + " is not interactable";
						}
						b.onClick.Invoke();
						return Frames("");
					}
				case "tap":
					{
						var h = Handlers<IPointerClickHandler>(_rest);
						if (h.Count == 0)
						{
							return "nothing to tap at " + _rest;
						}
						foreach (IPointerClickHandler x in h)
						{
							x.OnPointerClick(new PointerEventData(EventSystem.current));
						}
						return Frames("");
					}
				case "drag":
					return Drag(_args.Count > 1 ? _args[1] : "", _args.Count > 2 ? _args[2] : null);
				case "type":
					{
						InputField f = Find<InputField>(_args.Count > 1 ? _args[1] : "", true);
						if (f == null)
						{
							return "no active input field " + _args[1];
						}
						f.text = string.Join(" ", _args.Skip(2));
						return Frames("");
					}
				case "toggle":
					{
						Toggle t = Find<Toggle>(_rest, true);
						if (t == null)
						{
							return "no active toggle " + _rest;
						}
						t.isOn = !t.isOn;
						return Frames("");
					}
				default:
					return "unknown command " + _cmd + " (screen, click, tap, drag, type, toggle, touch, wait, quit)";
			}
		}

		string Frames(string _out)
		{
			for (int i = 0; i < FramesAfterCommand && !Engine.QuitRequested; i++)
			{
				Engine.Frame();
			}
			return _out;
		}

		string Drag(string _path, string _target)
		{
			var _begin = Handlers<IBeginDragHandler>(_path);
			if (_begin.Count == 0)
			{
				return "nothing to drag at " + _path;
			}
			GameObject _go = ((Component)_begin[0]).gameObject;
			PointerEventData _data = new PointerEventData(EventSystem.current);
			Input.mousePosition = _go.transform.position * 100f;
			foreach (IBeginDragHandler h in _begin)
			{
				h.OnBeginDrag(_data);
			}
			Engine.Frame();
			foreach (IDragHandler h in _go.GetComponents<IDragHandler>())
			{
				h.OnDrag(_data);
			}
			Engine.Frame();
			string _out = "";
			if (_target != null)
			{
				var _drop = Handlers<IDropHandler>(_target);
				if (_drop.Count == 0)
				{
					_out = "no active drop target " + _target;
				}
				foreach (IDropHandler h in _drop)
				{
					h.OnDrop(_data);
				}
			}
			foreach (IEndDragHandler h in _go.GetComponents<IEndDragHandler>())
			{
				h.OnEndDrag(_data);
			}
			return Frames(_out);
		}

		#region Finding
		/// <summary>Every object in hierarchy order (roots as registered, then children).</summary>
		public static IEnumerable<GameObject> Hierarchy()
		{
			foreach (GameObject root in Engine.AllObjects.Where(g => g.transform.parent == null))
			{
				foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				{
					yield return t.gameObject;
				}
			}
		}

		public static string Path(Transform _t)
		{
			return _t.parent == null ? _t.name : Path(_t.parent) + "/" + _t.name;
		}

		public static bool Matches(GameObject _go, string _path)
		{
			string _full = Path(_go.transform);
			return _path.Length > 0 && (_full == _path || _full.EndsWith("/" + _path));
		}

		/// <summary>The first active object matching the path that has a T (active ones first).</summary>
		public static T Find<T>(string _path, bool _activeOnly) where T : class
		{
			foreach (GameObject g in Hierarchy())
			{
				if ((!_activeOnly || g.activeInHierarchy) && Matches(g, _path) && g.GetComponent<T>() is T c)
				{
					return c;
				}
			}
			return null;
		}

		static List<T> Handlers<T>(string _path) where T : class
		{
			GameObject _go = Hierarchy().FirstOrDefault(g => g.activeInHierarchy && Matches(g, _path) && g.GetComponents<T>().Length > 0);
			return _go == null ? new List<T>() : _go.GetComponents<T>().ToList();
		}

		static bool Interactable(Selectable _s)
		{
			return _s.interactable && _s.enabled;
		}

		static bool Visible(GameObject _go)
		{
			if (!_go.activeInHierarchy)
			{
				return false;
			}
			for (Transform t = _go.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && g.alpha <= 0.01f)
				{
					return false;
				}
			}
			return true;
		}
		#endregion Finding

		#region Screen
		/// <summary>What the screen shows: texts, buttons, fill bars, inputs, toggles and sprites.</summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("== ").Append(SceneManager.GetActiveScene().name).Append('\n');
			foreach (GameObject g in Hierarchy().Where(Visible).ToList())
			{
				string p = Path(g.transform);
				foreach (Component c in g.GetComponents<Component>())
				{
					if (c is Text t && t.enabled && !string.IsNullOrEmpty(t.text))
					{
						sb.Append("Text ").Append(p).Append(": ").Append(t.text.Replace("\n", " | ")).Append('\n');
					}
					else if (c is Button b && b.enabled)
					{
						sb.Append("Button ").Append(p).Append(Interactable(b) ? "" : " (not interactable)").Append('\n');
					}
					else if (c is Image i && i.enabled)
					{
						if (Make.Bars.Contains(i) || i.fillAmount < 1f)
						{
							sb.Append("Fill ").Append(p).Append(": ").Append(i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
						}
						if (i.sprite != null || i.material != null)
						{
							sb.Append("Image ").Append(p).Append(": ").Append(i.sprite == null ? "" : i.sprite.name != "" ? i.sprite.name : i.sprite.texture != null ? "texture " + i.sprite.texture.width + "x" + i.sprite.texture.height : "(sprite)")
								.Append(i.material != null ? " [" + i.material.name + "]" : "").Append('\n');
						}
					}
					else if (c is InputField f && f.enabled)
					{
						sb.Append("Input ").Append(p).Append(": ").Append(f.text).Append('\n');
					}
					else if (c is Toggle o && o.enabled)
					{
						sb.Append("Toggle ").Append(p).Append(": ").Append(o.isOn ? "on" : "off").Append('\n');
					}
					else if (c is SpriteRenderer s && s.enabled && s.sprite != null)
					{
						Vector3 v = g.transform.position;
						sb.Append("Sprite ").Append(p).Append(": ").Append(s.sprite.name)
							.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", v.x, v.y))
							.Append(g.tag != "Untagged" ? " " + g.tag : "")
							.Append(g.GetComponent<BasicBehaviour>() is BasicBehaviour u ? " hp " + Mathf.RoundToInt(u.Health) + "/" + Mathf.RoundToInt(u.StartingHealth) : "")
							.Append(g.GetComponent<Avatar>() is Avatar a ? " hp " + Mathf.RoundToInt(a.Health) + "/" + Mathf.RoundToInt(a.StartingHealth) + " mana " + a.Mana.ToString("0.0", CultureInfo.InvariantCulture) : "")
							.Append('\n');
					}
				}
			}
			return sb.ToString().TrimEnd('\n');
		}
		#endregion Screen

		static List<string> Split(string _line)
		{
			var _out = new List<string>();
			StringBuilder _cur = new StringBuilder();
			bool _quoted = false, _any = false;
			foreach (char ch in _line.Trim())
			{
				if (ch == '"')
				{
					_quoted = !_quoted;
					_any = true;
				}
				else if (char.IsWhiteSpace(ch) && !_quoted)
				{
					if (_any)
					{
						_out.Add(_cur.ToString());
					}
					_cur.Clear();
					_any = false;
				}
				else
				{
					_cur.Append(ch);
					_any = true;
				}
			}
			if (_any)
			{
				_out.Add(_cur.ToString());
			}
			return _out;
		}
	}
}
